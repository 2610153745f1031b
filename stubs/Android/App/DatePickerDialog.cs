// Part of the Android stand-in: the date picker dialog.
using System;
using Android.Content;
using Android.Widget;

namespace Android.App
{
    public partial class DatePickerDialog : AlertDialog
    {
        public interface IOnDateSetListener
        {
            void OnDateSet(DatePicker view, int year, int month, int dayOfMonth);
        }

        readonly IOnDateSetListener _listener;

        public DatePickerDialog(Context context, int themeResId, IOnDateSetListener listener, int year, int monthOfYear, int dayOfMonth)
            : base(context, themeResId)
        {
            _listener = listener;
            DatePicker = new DatePicker(context);
            DatePicker.UpdateDate(year, monthOfYear, dayOfMonth);
            SetPositiveButton(() => _listener?.OnDateSet(DatePicker, DatePicker.Year, DatePicker.Month, DatePicker.DayOfMonth));
        }

        public DatePicker DatePicker { get; }

        // The user picks a day (month 1 is January here) and taps OK; false if the picker does not offer it.
        internal bool Pick(DateTime date)
        {
            var millis = new DateTimeOffset(date.Date).ToUnixTimeMilliseconds();
            if (millis < Day(DatePicker.MinDate) || millis > DatePicker.MaxDate)
                return false;
            DatePicker.UpdateDate(date.Year, date.Month - 1, date.Day);
            TapPositiveButton();
            return true;
        }

        // The picker offers the whole day of its earliest date.
        static long Day(long millis) => millis == long.MinValue ? millis
            : new DateTimeOffset(DateTimeOffset.FromUnixTimeMilliseconds(millis).LocalDateTime.Date).ToUnixTimeMilliseconds();

        internal override string Describe()
        {
            var text = "Datum " + new DateTime(DatePicker.Year, DatePicker.Month + 1, DatePicker.DayOfMonth).ToString("yyyy-MM-dd");
            if (DatePicker.MinDate != long.MinValue)
                text += ", ab " + DateTimeOffset.FromUnixTimeMilliseconds(DatePicker.MinDate).LocalDateTime.ToString("yyyy-MM-dd");
            if (DatePicker.MaxDate != long.MaxValue)
                text += ", bis " + DateTimeOffset.FromUnixTimeMilliseconds(DatePicker.MaxDate).LocalDateTime.ToString("yyyy-MM-dd");
            return text;
        }
    }
}
