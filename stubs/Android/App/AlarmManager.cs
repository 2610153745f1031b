// Part of the Android stand-in: alarms.
using System;
using System.Collections.Generic;
using Android.StandIn;

namespace Android.App
{
    public enum AlarmType
    {
        RtcWakeup = 0
    }

    public sealed class AlarmManager : Java.Lang.Object
    {
        readonly Phone _phone;
        readonly Dictionary<PendingIntent, Action> _alarms = new Dictionary<PendingIntent, Action>();

        internal AlarmManager(Phone phone)
        {
            _phone = phone;
        }

        // Sets the alarm (replacing one with an equal pending intent) for the given time in milliseconds since 1970 (UTC).
        public void SetExactAndAllowWhileIdle(AlarmType type, long triggerAtMillis, PendingIntent operation)
        {
            Cancel(operation);
            Action fire = null;
            fire = () =>
            {
                lock (_alarms)
                    _alarms.Remove(operation);
                operation.Send();
            };
            lock (_alarms)
                _alarms[operation] = fire;
            _phone.Post(fire, Math.Max(0, triggerAtMillis - new DateTimeOffset(_phone.Now).ToUnixTimeMilliseconds()));
        }

        public void Cancel(PendingIntent operation)
        {
            lock (_alarms)
            {
                if (_alarms.TryGetValue(operation, out var fire))
                {
                    _phone.RemovePosted(fire);
                    _alarms.Remove(operation);
                }
            }
        }
    }
}
