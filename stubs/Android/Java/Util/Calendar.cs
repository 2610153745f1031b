// Part of the Android stand-in: java.util.Calendar and java.util.Date, on the phone's clock.
using System;
using Android.StandIn;

namespace Java.Util
{
    public enum CalendarField
    {
        Year = 1,
        Month = 2,
        DayOfMonth = 5,
        HourOfDay = 11,
        Minute = 12
    }

    public class Calendar : Java.Lang.Object
    {
        DateTime _time;

        Calendar(DateTime time)
        {
            _time = time;
        }

        /// <summary>A calendar set to the phone's current time.</summary>
        public static Calendar Instance => new Calendar(Phone.Current?.Now ?? DateTime.Now);

        public Date Time => new Date(_time);

        public void Add(CalendarField field, int amount)
        {
            switch (field)
            {
                case CalendarField.Year: _time = _time.AddYears(amount); break;
                case CalendarField.Month: _time = _time.AddMonths(amount); break;
                case CalendarField.DayOfMonth: _time = _time.AddDays(amount); break;
                case CalendarField.HourOfDay: _time = _time.AddHours(amount); break;
                case CalendarField.Minute: _time = _time.AddMinutes(amount); break;
                default: throw new ArgumentException("unsupported calendar field " + field);
            }
        }
    }

    public class Date : Java.Lang.Object
    {
        public Date(DateTime value)
        {
            Value = value;
        }

        public DateTime Value { get; }

        public override string ToString() => Value.ToString("u");
    }
}
