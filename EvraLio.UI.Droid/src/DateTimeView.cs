/*
 * Combines a date view and a time-of-day view into a single DateTime editor. Both child views hold
 * the full DateTime, and the Value getter reads it from the date view. Each SetValue call pushes
 * the value to both children. It then recomputes the time view's bounds: on the calendar day of
 * MinimumValue or MaximumValue that bound's time of day applies, and on other days the whole day
 * is allowed. Finally it clamps the time into those bounds and refreshes the combined description.
 * A user edit in either child raises that child's ValueChanged; the handler merges the two parts
 * and runs the same path with the event enabled.
 */
using System;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using QuasaDex.Misc.Core.TimeOfDay;
using EvraLio.Core;

namespace EvraLio.UI.Droid
{
	[Register("evralio.ui.droid.DateTimeView")]
	public class DateTimeView : FrameLayout
	{
		private DateTimeDateView _dateTimeDateView;
		private DateTimeTimeOfDayView _dateTimeTimeOfDayView;

		public DateTimeView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public DateTimeView(Context context) : base(context)
		{
			InitializeLayout(context);
		}

		public DateTimeView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			InitializeLayout(context);
		}

		public DateTimeView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
		{
			InitializeLayout(context);
		}

		public DateTimeView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
		{
			InitializeLayout(context);
		}

		public string DateTypeLabel
		{
			get => _dateTimeDateView.DateTypeLabel;
			set
			{
				_dateTimeDateView.DateTypeLabel = value;
				// The child has already refreshed its own description, so the combined one is
				// rebuilt after it.
				UpdateContentDescription();
			}
		}

		public string HoursLabel
		{
			get => _dateTimeTimeOfDayView.HoursLabel;
			set => _dateTimeTimeOfDayView.HoursLabel = value;
		}

		public string MinutesLabel
		{
			get => _dateTimeTimeOfDayView.MinutesLabel;
			set => _dateTimeTimeOfDayView.MinutesLabel = value;
		}

		public DateTime Value
		{
			get => _dateTimeDateView.Value;
			set => SetValue(value, false);
		}

		public DateTime MinimumValue
		{
			// The date limits are stored only in the date view; this view keeps no copy of its
			// own.
			get => _dateTimeDateView.MinimumValue;
			set
			{
				_dateTimeDateView.MinimumValue = value;
				// Only the time view's lower bound is recomputed; the current Value is not clamped
				// until the next SetValue.
				UpdateDateTimeTimeOfDayViewMinimumValue();
			}
		}

		public DateTime MaximumValue
		{
			get => _dateTimeDateView.MaximumValue;
			set
			{
				_dateTimeDateView.MaximumValue = value;
				UpdateDateTimeTimeOfDayViewMaximumValue();
			}
		}

		public event EventHandler ValueChanged;

		private void InitializeLayout(Context context)
		{
			var layoutInflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
			layoutInflater.Inflate(Resource.Layout.date_time_view, this, true);
			_dateTimeDateView = FindViewById<DateTimeDateView>(Resource.Id.DateTimeDateView);
			_dateTimeTimeOfDayView = FindViewById<DateTimeTimeOfDayView>(Resource.Id.DateTimeTimeOfDayView);
			_dateTimeDateView.ValueChanged += OnDateOrTimeOfDayValueChanged;
			// Both children share one handler, because either edit needs the same merge of date
			// and time.
			_dateTimeTimeOfDayView.ValueChanged += OnDateOrTimeOfDayValueChanged;
		}

		private void OnDateOrTimeOfDayValueChanged(object sender, EventArgs e)
		{
			// The date comes from the date view and the time of day from the time view, because
			// each child only updated its own part when the user picked.
			var value = _dateTimeDateView.Value.ChangeTime(_dateTimeTimeOfDayView.Value.GetTimeOfDay());
			SetValue(value, true);
		}

		private void SetValue(DateTime value, bool raiseValueChangedEvent)
		{
			// The order matters. The bounds depend on Value.Date, so the value is pushed first.
			// The clamp reads those new bounds, and the description is rebuilt last so it reflects
			// any clamped time.
			SetValue(value);
			UpdateDateTimeTimeOfDayViewMinimumValue();
			UpdateDateTimeTimeOfDayViewMaximumValue();
			EnsureTimeOfDayValueIsWithinLimits();
			UpdateContentDescription();

			if (raiseValueChangedEvent)
			{
				ValueChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// This overload only pushes the value to both children. EnsureTimeOfDayValueIsWithinLimits
		/// uses it so that clamping neither recurses nor raises ValueChanged.
		/// </summary>
		private void SetValue(DateTime value)
		{
			_dateTimeDateView.Value = value;
			_dateTimeTimeOfDayView.Value = value;
		}

		private void UpdateDateTimeTimeOfDayViewMinimumValue()
		{
			TimeOfDay minimumValue;
			// Example: with MinimumValue at 14:30 on some day and Value on that same day, the
			// lower bound is 14:30. With Value on any other day it is TimeOfDay(0, 0, 0). A
			// default MinimumValue never limits the time.
			if ((MinimumValue != default) && (Value.Date == MinimumValue.Date))
			{
				minimumValue = MinimumValue.GetTimeOfDay();
			}
			else
			{
				minimumValue = new TimeOfDay(0, 0, 0);
			}

			_dateTimeTimeOfDayView.MinimumValue = minimumValue;
		}

		private void UpdateDateTimeTimeOfDayViewMaximumValue()
		{
			TimeOfDay maximumValue;
			// This mirrors the minimum rule: the limit's time of day applies only when Value falls
			// on the same calendar day as MaximumValue.
			if ((MaximumValue != default) && (Value.Date == MaximumValue.Date))
			{
				maximumValue = MaximumValue.GetTimeOfDay();
			}
			else
			{
				maximumValue = new TimeOfDay(23, 59, 0);
			}

			_dateTimeTimeOfDayView.MaximumValue = maximumValue;
		}

		private void EnsureTimeOfDayValueIsWithinLimits()
		{
			// When the bounds are inverted (minimum later than maximum), no clamping is done and
			// the time is left as it is.
			if (_dateTimeTimeOfDayView.MinimumValue <= _dateTimeTimeOfDayView.MaximumValue)
			{
				if (_dateTimeTimeOfDayView.Value.GetTimeOfDay() < _dateTimeTimeOfDayView.MinimumValue)
				{
					// Example: a time of 08:00 with a lower bound of 09:15 is moved to 09:15.
					SetValue(_dateTimeTimeOfDayView.Value.ChangeTime(_dateTimeTimeOfDayView.MinimumValue));
				}
				else if (_dateTimeTimeOfDayView.Value.GetTimeOfDay() > _dateTimeTimeOfDayView.MaximumValue)
				{
					SetValue(_dateTimeTimeOfDayView.Value.ChangeTime(_dateTimeTimeOfDayView.MaximumValue));
				}
			}
		}

		/// <summary>
		/// The date view's description is followed by the time view's, separated by a space.
		/// </summary>
		private void UpdateContentDescription() => ContentDescription = $"{_dateTimeDateView.ContentDescription} {_dateTimeTimeOfDayView.ContentDescription}";
	}
}
