/*
 * Value type for a time of day to the second. Equality, hashing and ordering all go through the
 * count of seconds since midnight. Formatting adds that count to DateTime.MinValue, so DateTime
 * format strings apply.
 */
using System;
using System.Globalization;

namespace QuasaDex.Misc.Core.TimeOfDay
{
	#region TimeOfDay
	public struct TimeOfDay : IEquatable<TimeOfDay>, IComparable<TimeOfDay>
	{
		#region Constructor
		public TimeOfDay(int hours, int minutes, int seconds)
		{
			// Every part is checked: hours 0–23, minutes and seconds 0–59; any part out of range
			// throws, naming hours as the parameter.
			if (hours < 0 || hours > 23 || minutes < 0 || minutes > 59 || seconds < 0 || seconds > 59)
				throw new ArgumentOutOfRangeException(nameof(hours), $"{hours}:{minutes}:{seconds} is no time of day");

			Hours = hours;
			Minutes = minutes;
			Seconds = seconds;
		}
		#endregion

		#region Properties
		public int Hours { get; }
		public int Minutes { get; }
		public int Seconds { get; }

		/// <summary>
		/// For example 13:05:30 gives (13*60+5)*60+30 = 47130; values range from 0 to 86399.
		/// </summary>
		private int TotalSeconds => (Hours * 60 + Minutes) * 60 + Seconds;
		#endregion

		#region Formatting
		public string ToString(string format)
		{
			return ToString(format, CultureInfo.CurrentCulture);
		}

		public string ToString(string format, IFormatProvider formatProvider)
		{
			// Time specifiers such as HH, mm, ss and tt therefore work as on any DateTime.
			return DateTime.MinValue.AddSeconds(TotalSeconds).ToString(format, formatProvider);
		}

		public override string ToString()
		{
			// Hours and minutes only, in the current culture; seconds are dropped from the text
			// but still count in comparisons.
			return ToString("HH:mm");
		}
		#endregion

		#region Comparison
		public bool Equals(TimeOfDay other) => TotalSeconds == other.TotalSeconds;
		public override bool Equals(object obj) => obj is TimeOfDay other && Equals(other);
		/// <summary>
		/// Each value has its own seconds count, so the count itself serves as the hash.
		/// </summary>
		public override int GetHashCode() => TotalSeconds;
		public int CompareTo(TimeOfDay other) => TotalSeconds.CompareTo(other.TotalSeconds);

		public static bool operator ==(TimeOfDay left, TimeOfDay right) => left.Equals(right);
		public static bool operator !=(TimeOfDay left, TimeOfDay right) => !left.Equals(right);
		public static bool operator <(TimeOfDay left, TimeOfDay right) => left.CompareTo(right) < 0;
		public static bool operator >(TimeOfDay left, TimeOfDay right) => left.CompareTo(right) > 0;
		public static bool operator <=(TimeOfDay left, TimeOfDay right) => left.CompareTo(right) <= 0;
		public static bool operator >=(TimeOfDay left, TimeOfDay right) => left.CompareTo(right) >= 0;
		#endregion
	}
	#endregion
}
