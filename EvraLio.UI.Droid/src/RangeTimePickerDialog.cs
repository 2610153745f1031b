/*
 * 24-hour time picker dialog that keeps the user within optional minimum and maximum times. Show
 * builds one from TimeOfDay values: it opens on the earlier selection, or else on the suggestion,
 * and sets each limit that is not default. The chosen time comes back through an
 * OnTimeSetActionListener that checks the limits once more. While the user scrolls, OnTimeChanged
 * snaps back to the last valid time and shows a toast naming the limits.
 */
using System;

using Android.App;
using Android.Content;
using Android.Widget;
using Java.Lang;

using QuasaDex.Misc.Core.TimeOfDay;
using QuasaDex.Resources.Core;

namespace EvraLio.UI.Droid
{
    public class RangeTimePickerDialog : TimePickerDialog
    {
        /// <summary>
        /// Show always opens the dialog in 24-hour mode; the public constructors take the mode from
        /// the caller.
        /// </summary>
        private const bool Is24HourView = true;
        private int _currentHour;
        private int _currentMinute;

        /// <summary>
        /// -1 and 25/60 mean no limit. They lie outside 0..23 and 0..59, so the hour and minute
        /// checks in OnTimeChanged never reject a time on an unset bound.
        /// </summary>
        private int _minHour = -1;
        private int _minMinute = -1;
        private int _maxHour = 25;
        private int _maxMinute = 60;

        public RangeTimePickerDialog(Context context, IOnTimeSetListener userCallBack, int hourOfDay, int minute, bool is24HourView)
            : base(context, userCallBack, hourOfDay, minute, is24HourView)
        {
            Init(hourOfDay, minute);
        }

        public RangeTimePickerDialog(Context context, int theme, IOnTimeSetListener userCallBack, int hourOfDay, int minute, bool is24HourView)
            : base(context, theme, userCallBack, hourOfDay, minute, is24HourView)
        {
            Init(hourOfDay, minute);
        }

        public static void Show(Context context, TimeOfDay minTime, TimeOfDay maxTime, TimeOfDay initiallySuggestedTime, TimeOfDay selectedTime, Action<TimeOfDay> onSelected)
        {
            int newSelectedHour;
            int newSelectedMinute;

            // if a time has been selected earlier, use this time, otherwise the suggested time
            if (selectedTime != default(TimeOfDay))
            {
                // A default TimeOfDay counts as no selection here and as no limit below.
                newSelectedHour = selectedTime.Hours;
                newSelectedMinute = selectedTime.Minutes;
            } else
            {
                newSelectedHour = initiallySuggestedTime.Hours;
                newSelectedMinute = initiallySuggestedTime.Minutes;
            }

            var timePickerDialog = new RangeTimePickerDialog(context, Resource.Style.CustomTimePickerDialogTheme, new OnTimeSetActionListener((newHour, newMinute) =>
            {
                // The chosen time has zero seconds, so the limit checks compare hours and minutes
                // only.
                var newTime = new TimeOfDay(newHour, newMinute, 0);

                // accept the selected time only if it is not before a set min time and not after a set max time
                if ((minTime == default(TimeOfDay) || minTime <= newTime) && (maxTime == default(TimeOfDay) || newTime <= maxTime))
                {
                    onSelected?.Invoke(newTime);
                } else
                {
                    // An out-of-range final choice only shows a toast; onSelected is not called.
                    Toast.MakeText(context, context.Resources.GetString(Resource.String.AlertWrongTimeFormatMessage), ToastLength.Short).Show();
                }
            }), newSelectedHour, newSelectedMinute, Is24HourView);

            if (minTime != default(TimeOfDay))
            {
                // Init has already stored the opening time as the last valid time, before these
                // limits are set.
                timePickerDialog.SetMinTime(minTime.Hours, minTime.Minutes);
            }
            
            if (maxTime != default(TimeOfDay))
            {
                timePickerDialog.SetMaxTime(maxTime.Hours, maxTime.Minutes);
            }

            timePickerDialog.Show();
        }

        private bool IsMinTimeSet
        {
            get
            {
                // True once SetMinTime has stored anything other than the -1 sentinels.
                return _minHour != -1 || _minMinute != -1;
            }
        }

        private bool IsMaxTimeSet
        {
            get
            {
                // True once SetMaxTime has stored anything other than the 25/60 sentinels.
                return _maxHour != 25 || _maxMinute != 60;
            }
        }

        public void SetMinTime(int hour, int minute)
        {
            _minHour = hour;
            _minMinute = minute;
        }

        public void SetMaxTime(int hour, int minute)
        {
            _maxHour = hour;
            _maxMinute = minute;
        }

        public override void OnTimeChanged(TimePicker view, int hourOfDay, int minute)
        {
            base.OnTimeChanged(view, hourOfDay, minute);

            // The hour must lie within the limits, and the minute is checked only on a boundary
            // hour. E.g. with a minimum of 08:30, 07:50 fails on the hour, 08:15 fails on the
            // minute, and 09:10 passes.
            bool validTime = true;

            if (hourOfDay < _minHour || hourOfDay > _maxHour)
            {
                validTime = false;
            }

            if ((hourOfDay == _minHour && minute < _minMinute) || (hourOfDay == _maxHour && minute > _maxMinute))
            {
                validTime = false;
            }

            if (validTime)
            {
                // The time is kept only when it is valid; otherwise the picker goes back to the last
                // valid time and the user gets a message that names the limits that are set.
                _currentHour = hourOfDay;
                _currentMinute = minute;
            } else
            {
                // Restores the last accepted time, which was stored by Init or by an earlier valid
                // change.
                UpdateTime(_currentHour, _currentMinute);
                ShowTimeNotValidToast();
            }
        }

        private void Init(int hourOfDay, int minute)
        {
            // The opening time is the first fallback that OnTimeChanged snaps back to.
            _currentHour = hourOfDay;
            _currentMinute = minute;
        }

        private void ShowTimeNotValidToast()
        {
            var minTimeSet = IsMinTimeSet;
            var maxTimeSet = IsMaxTimeSet;
            // Generic text used when no limit is set. Otherwise a format naming the set limits
            // replaces it: both limits give from-until, and a single limit gives from or until.
            string notValidTimeString = NMResources.GetString("NotValidTime");

            if (minTimeSet && maxTimeSet)
            {
                notValidTimeString = string.Format(NMResources.GetString("NotValidTimeFromUntilFormat"), new TimeOfDay(_minHour, _minMinute, 0), new TimeOfDay(_maxHour, _maxMinute, 0));
            } else if (minTimeSet)
            {
                notValidTimeString = string.Format(NMResources.GetString("NotValidTimeFromFormat"), new TimeOfDay(_minHour, _minMinute, 0));
            } else if (maxTimeSet)
            {
                notValidTimeString = string.Format(NMResources.GetString("NotValidTimeUntilFormat"), new TimeOfDay(_maxHour, _maxMinute, 0));
            }

            // Context here is the dialog's own Context property.
            Toast.MakeText(Context, notValidTimeString, ToastLength.Short).Show();
        }        
    }
}
