/*
 * Binding converter that turns a flag into opacity: true gives fully opaque 1, and false dims the
 * view to 0.2 instead of hiding it.
 */
using System;
using EvraLio.Core;
using MvvmCross.Platform.Converters;

namespace EvraLio.UI.Droid.BindingConverters
{
    #region BoolToAlphaConverter
    public class BoolToAlphaConverter : MvxValueConverter<bool, float>
    {
        #region Methods
        protected override float Convert(bool value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            return value ? 1f : 0.2f;
        }
        #endregion
    }
    #endregion
}
