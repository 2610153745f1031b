/*
 * Value converter that upper-cases a bound string using the binding's culture and passes null
 * through as null.
 */
using MvvmCross.Platform.Converters;
using System;
using System.Globalization;

namespace EvraLio.UI.Droid
{
    public class StringToUpperCaseConverter : MvxValueConverter<string, string>
    {
        #region Abstract method implementations

        protected override string Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            return value?.ToUpper(culture);
        }

        #endregion
    }
}
