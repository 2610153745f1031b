/*
 * Forwards a DatePickerDialog's chosen date to a delegate as year, month and day. Android reports
 * the month zero-based, so January arrives as 0.
 */
using System;

using Android.App;
using Android.Widget;

namespace EvraLio.UI.Droid
{
    public class OnDateSetActionListener : Java.Lang.Object, DatePickerDialog.IOnDateSetListener
    {
        private readonly Action<int, int, int> _action;

        public OnDateSetActionListener(Action<int, int, int> action)
        {
            _action = action;
        }

        public void OnDateSet(DatePicker view, int year, int month, int dayOfMonth)
        {
            _action?.Invoke(year, month, dayOfMonth);
        }
    }
}
