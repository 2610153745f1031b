/*
 * Converts a YesNoUndefined to true only when its ToString text equals the string binding
 * parameter, e.g. parameter "Yes" gives true for Yes; a missing or non-string parameter gives
 * false.
 */
using System;
using System.Globalization;
using MvvmCross.Platform.Converters;
using EvraLio.Core;

namespace EvraLio.UI.Droid
{
    public class YesNoUndefinedToBoolConverter : MvxValueConverter<YesNoUndefined, bool>
    {
        protected override bool Convert(YesNoUndefined value, Type targetType, object parameter, CultureInfo culture)
        {
            var valueToCompare = parameter as string;
            return valueToCompare != null && value.ToString().Equals(valueToCompare);
        }
    }
}
