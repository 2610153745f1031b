// Part of the Android stand-in: the fingerprint error ids.
namespace Android.Hardware.Fingerprint
{
    public enum FingerprintState
    {
        ErrorHwUnavailable = 1,
        ErrorTimeout = 3,
        ErrorCanceled = 5,
        ErrorLockout = 7,
        ErrorUserCanceled = 10
    }
}
