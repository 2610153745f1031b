// Part of the MvvmCross replacement: the colour plug-in, converters that give a view's colour (Android) from a value,
// and MvxColor to Android colour.
using System;
using System.Globalization;
using MvvmCross.Platform.Converters;
using MvvmCross.Platform.UI;
using MvvmCross.Plugins.Color.Droid;

namespace MvvmCross.Plugins.Color
{
    /// <summary>Converts a value to an MvxColor, which the binding gets as an Android colour.</summary>
    public abstract class MvxColorValueConverter<T> : MvxValueConverter<T, Android.Graphics.Color>
    {
        protected override Android.Graphics.Color Convert(T value, Type targetType, object parameter, CultureInfo culture)
        {
            return Convert(value, parameter, culture).ToAndroidColor();
        }

        protected abstract MvxColor Convert(T value, object parameter, CultureInfo culture);
    }
}

namespace MvvmCross.Plugins.Color.Droid
{
    public static class MvxColorExtensions
    {
        public static Android.Graphics.Color ToAndroidColor(this MvxColor color)
        {
            return new Android.Graphics.Color(color.R, color.G, color.B, color.A);
        }
    }

    /// <summary>"NativeColor": an MvxColor as the Android colour.</summary>
    public class MvxNativeColorValueConverter : MvxColorValueConverter<MvxColor>
    {
        protected override MvxColor Convert(MvxColor value, object parameter, CultureInfo culture) => value;
    }
}
