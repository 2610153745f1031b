// Part of the Android stand-in: java.util.Calendar and java.util.Date.
using System;
using Android.StandIn;

namespace Java.Util
{
    public enum CalendarField
    {
        Year = 1
    }

    public class Calendar : Java.Lang.Object
    {
        DateTime _time;

        Calendar(DateTime time)
        {
            _time = time;
        }

        public static Calendar Instance => new Calendar(Phone.Current?.Now ?? DateTime.Now);

        public Date Time => new Date(_time);

        /// <summary>
        /// Adds years whatever the field, unlike Java's Calendar.
        /// </summary>
        public void Add(CalendarField field, int amount)
        {
            _time = _time.AddYears(amount);
        }
    }

    public class Date : Java.Lang.Object
    {
        public Date(DateTime value)
        {
            Value = value;
        }

        public DateTime Value { get; }
    }
}
