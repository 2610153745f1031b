// Part of the Android stand-in: the power manager and its wake locks.
using System;

namespace Android.OS
{
    [Flags]
    public enum WakeLockFlags { Full = 26 }

    public class PowerManager : Java.Lang.Object
    {
        internal int ScreenLocksHeld;

        /// <summary>
        /// Every lock counts as keeping the screen on, whatever its level flags.
        /// </summary>
        public WakeLock NewWakeLock(WakeLockFlags levelAndFlags, string tag) => new WakeLock(this, levelAndFlags, tag);

        // Counted: each Acquire needs its Release.
        public class WakeLock : Java.Lang.Object
        {
            readonly PowerManager _manager;
            readonly string _tag;
            int _count;

            internal WakeLock(PowerManager manager, WakeLockFlags flags, string tag)
            {
                _manager = manager;
                _tag = tag;
            }

            public bool IsHeld => _count > 0;

            public void Acquire()
            {
                if (_count++ == 0)
                    _manager.ScreenLocksHeld++;
            }

            public void Release()
            {
                if (_count == 0)
                    throw new Java.Lang.Exception("WakeLock under-locked " + _tag);
                if (--_count == 0)
                    _manager.ScreenLocksHeld--;
            }
        }
    }
}
