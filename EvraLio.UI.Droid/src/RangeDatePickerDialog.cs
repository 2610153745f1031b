/*
 * Date picker dialog limited to a date range. Show opens it on currentDate, or on
 * initiallySuggestedDate when currentDate is default. It limits the picker to the given minimum
 * and maximum and reports the chosen day as a local DateTime at midnight through onSelected.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using EvraLio.Core;

namespace EvraLio.UI.Droid
{
    #region RangeDatePickerDialog
    public class RangeDatePickerDialog : DatePickerDialog
    {
        #region Overrides
        public RangeDatePickerDialog(Context context, int themeResId, IOnDateSetListener listener, int year, int monthOfYear, int dayOfMonth) : base(context, themeResId, listener, year, monthOfYear, dayOfMonth) { }
        #endregion

        public static void Show(Context context, DateTime minDateTime, DateTime maxDateTime, DateTime initiallySuggestedDate, DateTime currentDate, Action<DateTime> onSelected)
        {
            int year;
            int month;
            int day;
            // default(DateTime) stands for no current value, so the suggested date is used in that
            // case.
            if (currentDate != default)
            {
                year = currentDate.Year;
                month = currentDate.Month;
                day = currentDate.Day;
            }
            else
            {
                year = initiallySuggestedDate.Year;
                month = initiallySuggestedDate.Month;
                day = initiallySuggestedDate.Day;
            }
            // Android's DatePicker numbers months 0 to 11 while DateTime uses 1 to 12. The month
            // is lowered by one going in and raised by one coming out, so March goes in as 2 and a
            // picked 2 comes back as month 3. Theme id 0 uses the context's default dialog theme.
            // A null onSelected means a selection is simply dropped.
            var dialog = new RangeDatePickerDialog(context, 0, new OnDateSetActionListener((newYear, newMonth, newDay) => onSelected?.Invoke(new DateTime(newYear, newMonth + 1, newDay, 0, 0, 0, DateTimeKind.Local))),
                                                               year,
                                                               month - 1,
                                                               day);
            // DatePicker takes its bounds as epoch milliseconds, so each bound is converted before
            // it is set.
            dialog.DatePicker.MinDate = minDateTime.ToLocalByValues().ToEpochMillis();
            dialog.DatePicker.MaxDate = maxDateTime.ToLocalByValues().ToEpochMillis();
            // The bounds are set before the dialog is shown, so it opens already limited to the
            // range.
            dialog.Show();
        }
    }
    #endregion
}
