// Part of the Android stand-in: the error ids a fingerprint scan ends with.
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
