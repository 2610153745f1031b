/*
 * By default true yields Invisible, which keeps the view's layout space, and false yields Visible.
 */
using System;
using Android.Views;
using MvvmCross.Platform.Converters;

namespace EvraLio.UI.Droid
{
    public class BoolToInvisibleConverter : MvxValueConverter<bool, Android.Views.ViewStates>
    {
        protected override Android.Views.ViewStates Convert(bool value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool invert = false;
            // A bool parameter of true flips this, so true gives Visible; any other parameter
            // keeps the default.
            if (parameter is bool)
            {
                invert = (bool)parameter;
            }

            return invert ?
                   (value ? ViewStates.Visible : ViewStates.Invisible) :
                   (value ? ViewStates.Invisible : ViewStates.Visible);
        }
    }
}
