using System;

namespace QuasaDex.Misc.Core.TimeOfDay
{
	#region TimeOfDayDateTimeExtensions
	/// <summary>
	/// Reads and replaces the time-of-day part of a DateTime; the date and the kind are kept.
	/// </summary>
	public static class TimeOfDayDateTimeExtensions
	{
		public static TimeOfDay GetTimeOfDay(this DateTime dateTime)
		{
			return new TimeOfDay(dateTime.Hour, dateTime.Minute, dateTime.Second);
		}

		public static DateTime ChangeTime(this DateTime dateTime, int hours, int minutes)
		{
			return ChangeTime(dateTime, new TimeOfDay(hours, minutes, 0));
		}

		public static DateTime ChangeTime(this DateTime dateTime, TimeOfDay timeOfDay)
		{
			return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, timeOfDay.Hours, timeOfDay.Minutes, timeOfDay.Seconds, dateTime.Kind);
		}
	}
	#endregion
}
