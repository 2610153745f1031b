/*
 * A compound Android view that shows a date as a day-and-month line and a year line under a
 * caption, and opens a range date picker when tapped. Setting Value from code updates the texts
 * and the accessibility description without raising ValueChanged. A date chosen in the dialog goes
 * through the same SetValue path but does raise the event. MinimumValue and MaximumValue are only
 * passed to the picker; SetValue does not check Value against them.
 */
using System;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace EvraLio.UI.Droid
{
	[Register("evralio.ui.droid.DateTimeDateView")]
	public class DateTimeDateView : FrameLayout
	{
		/// <summary>
		/// Spoken description pattern with the full weekday and month names; the names follow the
		/// current culture.
		/// </summary>
		private const string ContentDescriptionValueFormatString = "dddd, dd MMMM yyyy";
		private const string DayAndMonthValueFormatString = "ddd, dd MMMM";
		private const string YearValueFormatString = "yyyy";
		private TextView _dateTypeLabelTextView;
		private TextView _dayAndMonthValueTextView;
		private TextView _yearValueTextView;
		private DateTime _value;
		private DateTime _minimumValue = DateTime.MinValue;
		private DateTime _maximumValue = DateTime.MaxValue;

		/// <summary>
		/// The runtime uses this constructor to wrap an existing Java instance; it does not inflate
		/// the layout or look up the text views.
		/// </summary>
		public DateTimeDateView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public DateTimeDateView(Context context) : base(context)
		{
			InitializeLayout(context);
		}

		public DateTimeDateView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			InitializeLayout(context);
		}

		public DateTimeDateView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
		{
			InitializeLayout(context);
		}

		public DateTimeDateView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
		{
			InitializeLayout(context);
		}

		public string DateTypeLabel
		{
			get => _dateTypeLabelTextView.Text;
			set
			{
				_dateTypeLabelTextView.Text = value;
				// The content description includes the label, so it is rebuilt whenever the label
				// changes.
				UpdateContentDescription();
			}
		}

		public DateTime Value
		{
			get => _value;
			set => SetValue(value, false);
		}

		public DateTime MinimumValue
		{
			get => _minimumValue;
			set
            {
				// default(DateTime) is the same instant as DateTime.MinValue, so for the minimum
				// both branches store the same value.
				if (value != default)
                {
					_minimumValue = value;
					return;
                }

				_minimumValue = DateTime.MinValue;
			}
		}

		public DateTime MaximumValue
		{
			get => _maximumValue;
			set
			{
				// Assigning default clears the upper bound to DateTime.MaxValue instead of storing
				// the earliest possible date.
				if (value != default)
				{
					_maximumValue = value;
					return;
				}

				_maximumValue = DateTime.MaxValue;
			}
		}

		public event EventHandler ValueChanged;

		private void InitializeLayout(Context context)
		{
			var layoutInflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
			layoutInflater.Inflate(Resource.Layout.date_time_date_view, this, true);
			_dateTypeLabelTextView = FindViewById<TextView>(Resource.Id.DateTypeLabelTextView);
			_dayAndMonthValueTextView = FindViewById<TextView>(Resource.Id.DayAndMonthValueTextView);
			_yearValueTextView = FindViewById<TextView>(Resource.Id.YearValueTextView);
			// The whole frame is the tap target, not one child text view.
			Click += OnDateTimeDateViewClicked;
		}

		private void OnDateTimeDateViewClicked(object sender, EventArgs e)
		{
			RangeDatePickerDialog.Show(Context, MinimumValue, MaximumValue, Value, Value, selectedDate =>
			{
				// Passing true makes a user pick raise ValueChanged, which DateTimeView listens
				// for.
				SetValue(selectedDate, true);
			});
		}

		private void SetValue(DateTime value, bool raiseValueChangedEvent)
		{
			// The value is stored before the texts are formatted, because UpdateContentDescription
			// reads Value.
			_value = value;
			_dayAndMonthValueTextView.Text = _value.ToString(DayAndMonthValueFormatString);
			_yearValueTextView.Text = _value.ToString(YearValueFormatString);
			UpdateContentDescription();

			if (raiseValueChangedEvent)
			{
				ValueChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// This reads DateTypeLabel from the text view, so it needs InitializeLayout to have run.
		/// </summary>
		private void UpdateContentDescription() => ContentDescription = $"{DateTypeLabel}: {Value.ToString(ContentDescriptionValueFormatString)}";
	}
}
