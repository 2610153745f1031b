/*
 * A compound Android view that shows the time of day of a full DateTime as hours and minutes, with
 * a caption and separate hours and minutes labels. Tapping the value text opens a range time
 * picker bounded by the TimeOfDay MinimumValue and MaximumValue. The chosen hours and minutes are
 * applied to the current Value, and then ValueChanged is raised. Setting Value from code only
 * refreshes the text and the content description. The bounds are plain properties with no checks;
 * DateTimeView rewrites them whenever its value or limits change.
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
	[Register("evralio.ui.droid.DateTimeTimeOfDayView")]
	public class DateTimeTimeOfDayView : FrameLayout
	{
		/// <summary>
		/// The same pattern formats the visible text and the spoken description, so the two always
		/// match.
		/// </summary>
		private const string ValueFormatString = "HH:mm";
		private TextView _hoursLabelTextView;
		private TextView _timeOfDayTypeLabelTextView;
		private TextView _minutesLabelTextView;
		private TextView _timeOfDayValueTextView;
		/// <summary>
		/// This holds the whole DateTime, date included, even though only its time of day is
		/// displayed.
		/// </summary>
		private DateTime _value;

		public DateTimeTimeOfDayView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public DateTimeTimeOfDayView(Context context) : base(context)
		{
			InitializeLayout(context);
		}

		public DateTimeTimeOfDayView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			InitializeLayout(context);
		}

		public DateTimeTimeOfDayView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
		{
			InitializeLayout(context);
		}

		public DateTimeTimeOfDayView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
		{
			InitializeLayout(context);
		}

		/// <summary>
		/// The default bounds run from TimeOfDay(0, 0, 0) to TimeOfDay(23, 59, 0); DateTimeView
		/// falls back to these same values when the date is not a bound day.
		/// </summary>
		public TimeOfDay MinimumValue { get; set; } = new TimeOfDay(0, 0, 0);

		public TimeOfDay MaximumValue { get; set; } = new TimeOfDay(23, 59, 0);

		public string HoursLabel
		{
			get => _hoursLabelTextView.Text;
			// Unlike TimeOfDayTypeLabel, the hours and minutes labels are not part of the content
			// description, so setting them does not refresh it.
			set => _hoursLabelTextView.Text = value;
		}

		public string TimeOfDayTypeLabel
		{
			get => _timeOfDayTypeLabelTextView.Text;
			set
			{
				_timeOfDayTypeLabelTextView.Text = value;
				UpdateContentDescription();
			}
		}

		public string MinutesLabel
		{
			get => _minutesLabelTextView.Text;
			set => _minutesLabelTextView.Text = value;
		}

		public DateTime Value
		{
			get => _value;
			set => SetValue(value, false);
		}

		public event EventHandler ValueChanged;

		private void InitializeLayout(Context context)
		{
			var layoutInflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
			layoutInflater.Inflate(Resource.Layout.date_time_time_of_day_view, this, true);
			_hoursLabelTextView = FindViewById<TextView>(Resource.Id.HoursLabelTextView);
			_timeOfDayTypeLabelTextView = FindViewById<TextView>(Resource.Id.TimeOfDayTypeLabelTextView);
			_minutesLabelTextView = FindViewById<TextView>(Resource.Id.MinutesLabelTextView);
			_timeOfDayValueTextView = FindViewById<TextView>(Resource.Id.TimeOfDayValueTextView);
			// Only the value text is tappable here, unlike the date view, which listens on its
			// whole frame.
			_timeOfDayValueTextView.Click += OnTimeOfDayValueTextViewClicked;
		}

		private void OnTimeOfDayValueTextViewClicked(object sender, EventArgs e)
		{
			// The current time of day is both the picker's starting selection and its second time
			// argument.
			var timeOfDayValue = Value.GetTimeOfDay();
			RangeTimePickerDialog.Show(Context, MinimumValue, MaximumValue, timeOfDayValue, timeOfDayValue, selectedTime =>
			{
				// Only the selection's Hours and Minutes are passed to ChangeTime, applied to the
				// current Value.
				var dateTimeValue = Value.ChangeTime(selectedTime.Hours, selectedTime.Minutes);
				SetValue(dateTimeValue, true);
			});
		}

		/// <summary>
		/// No clamping happens here; DateTimeView calls EnsureTimeOfDayValueIsWithinLimits after
		/// pushing a value.
		/// </summary>
		private void SetValue(DateTime value, bool raiseValueChangedEvent)
		{
			_value = value;
			_timeOfDayValueTextView.Text = _value.GetTimeOfDay().ToString(ValueFormatString);
			UpdateContentDescription();

			if (raiseValueChangedEvent)
			{
				ValueChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// This reads _value directly, so it must run after _value has been assigned in SetValue.
		/// </summary>
		private void UpdateContentDescription() => ContentDescription = $"{TimeOfDayTypeLabel}: {_value.GetTimeOfDay().ToString(ValueFormatString)}";
	}
}
