/*
 * Forwards a TimePickerDialog's chosen time to a delegate as hour of day (0 to 23) and minute; a
 * null delegate ignores the selection.
 */
using System;

using Android.App;
using Android.Widget;

namespace EvraLio.UI.Droid
{
    public class OnTimeSetActionListener : Java.Lang.Object, TimePickerDialog.IOnTimeSetListener
    {
        private readonly Action<int, int> _action;

        public OnTimeSetActionListener(Action<int, int> action)
        {
            _action = action;
        }

        public void OnTimeSet(TimePicker view, int hourOfDay, int minute)
        {
            _action?.Invoke(hourOfDay, minute);
        }
    }
}
