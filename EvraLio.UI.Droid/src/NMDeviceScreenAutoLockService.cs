/*
 * Keeps the screen on by holding a full wake lock that is created once in the constructor.
 * DisableAutoLock acquires the lock and EnableAutoLock releases it, each only when the held state
 * must change. This keeps repeated calls from stacking acquisitions on the reference-counted lock.
 */
using Android.OS;

using EvraLio.Core;

namespace EvraLio.UI.Droid
{
    public class NMDeviceScreenAutoLockService : INMDeviceScreenAutoLockService
    {
        private const string DEVICE_AUTO_LOCK_WAKE_LOG_TAG = "NMDeviceScreenAutoLockServiceWakeLogTag";

        private readonly PowerManager.WakeLock _wakeLock;

        public NMDeviceScreenAutoLockService()
        {
            PowerManager pm = (PowerManager)(Android.App.Application.Context.GetSystemService(Android.Content.Context.PowerService));
            _wakeLock = pm.NewWakeLock(WakeLockFlags.Full, DEVICE_AUTO_LOCK_WAKE_LOG_TAG);
        }

        public void DisableAutoLock()
        {
            if (_wakeLock.IsHeld == false)
            {
                _wakeLock.Acquire();
            }
        }

        public void EnableAutoLock()
        {
            if (_wakeLock.IsHeld)
            {
                _wakeLock.Release();
            }
        }
    }
}
