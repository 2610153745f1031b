// Part of the Android stand-in: the time picker dialog.
using Android.Content;
using Android.Widget;

namespace Android.App
{
    public partial class TimePickerDialog : AlertDialog
    {
        public interface IOnTimeSetListener
        {
            void OnTimeSet(TimePicker view, int hourOfDay, int minute);
        }

        readonly IOnTimeSetListener _listener;
        readonly TimePicker _picker;

        public TimePickerDialog(Context context, IOnTimeSetListener listener, int hourOfDay, int minute, bool is24HourView)
            : this(context, 0, listener, hourOfDay, minute, is24HourView) { }

        public TimePickerDialog(Context context, int themeResId, IOnTimeSetListener listener, int hourOfDay, int minute, bool is24HourView)
            : base(context, themeResId)
        {
            _listener = listener;
            _picker = new TimePicker(context) { Hour = hourOfDay, Minute = minute, Is24HourView = is24HourView };
            SetPositiveButton(() => _listener?.OnTimeSet(_picker, _picker.Hour, _picker.Minute));
        }

        public virtual void OnTimeChanged(TimePicker view, int hourOfDay, int minute) { }

        public void UpdateTime(int hourOfDay, int minuteOfHour)
        {
            _picker.Hour = hourOfDay;
            _picker.Minute = minuteOfHour;
        }

        internal void Pick(int hourOfDay, int minute)
        {
            UpdateTime(hourOfDay, minute);
            OnTimeChanged(_picker, hourOfDay, minute);
            TapPositiveButton();
        }

        internal override string Describe() => "Uhrzeit " + _picker.Hour.ToString("00") + ":" + _picker.Minute.ToString("00");
    }
}
