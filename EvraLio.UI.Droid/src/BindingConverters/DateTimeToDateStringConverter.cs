/*
 * Binding converter that formats a DateTime as short weekday, two-digit day, short month name and
 * year, using the current thread culture.
 */
using System;
using EvraLio.Core;
using MvvmCross.Platform.Converters;

namespace EvraLio.UI.Droid.BindingConverters
{
    #region DateTimeToDateStringConverter
    public class DateTimeToDateStringConverter : MvxValueConverter<DateTime, String>
    {
        protected override String Convert(DateTime value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
		{
            return value.ToString("ddd, dd MMM yyy");
		}
	}
	#endregion
}
