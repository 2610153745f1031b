// Part of the Android stand-in: the phone's fingerprint sensor.
using Android.Hardware.Fingerprint;
using AndroidX.Core.Hardware.Fingerprint;

namespace Android.StandIn
{
    public partial class Phone
    {
        internal sealed class FingerprintScan
        {
            internal FingerprintManagerCompat.CryptoObject Crypto;
            internal FingerprintManagerCompat.AuthenticationCallback Callback;
            internal int FailedAttempts;
        }

        FingerprintScan _fingerprintScan;

        partial void OnCreatedSecurity()
        {
            FingerprintHardwarePresent = true;
            FingerprintsEnrolled = true;
        }

        public bool FingerprintHardwarePresent { get; set; }

        public bool FingerprintsEnrolled { get; set; }

        public bool FingerprintScanRunning => _fingerprintScan != null;

        internal FingerprintScan StartFingerprintScan(FingerprintManagerCompat.CryptoObject crypto, FingerprintManagerCompat.AuthenticationCallback callback)
        {
            if (_fingerprintScan != null)
                EndFingerprintScan(FingerprintState.ErrorCanceled, "Fingerabdruckvorgang abgebrochen.");
            if (!FingerprintHardwarePresent || !FingerprintsEnrolled)
            {
                callback.OnAuthenticationError((int)FingerprintState.ErrorHwUnavailable, new Java.Lang.String("Fingerabdrucksensor nicht verfügbar."));
                return null;
            }
            return _fingerprintScan = new FingerprintScan { Crypto = crypto, Callback = callback };
        }

        // As on Android, the scan stops at once and its error comes later, from the main thread.
        internal void CancelFingerprintScan(FingerprintScan scan)
        {
            if (_fingerprintScan != scan)
                return;
            _fingerprintScan = null;
            Post(() => scan.Callback.OnAuthenticationError((int)FingerprintState.ErrorCanceled, new Java.Lang.String("Fingerabdruckvorgang abgebrochen.")));
        }

        // `finger ok|bad|cancel`: a bad finger keeps the scan running, the fifth locks the sensor and ends it.
        public bool Finger(string answer)
        {
            var scan = _fingerprintScan;
            if (scan == null)
                return false;
            switch (answer)
            {
                case "ok":
                    _fingerprintScan = null;
                    if (scan.Crypto?.Cipher != null)
                        scan.Crypto.Cipher.UserAuthenticated = true;
                    // The success callback runs at once on the caller's thread here, while
                    // Android's FingerprintManager delivers it later through a handler on the main
                    // looper.
                    scan.Callback.OnAuthenticationSucceeded(new FingerprintManagerCompat.AuthenticationResult(scan.Crypto));
                    return true;
                case "bad":
                    scan.Callback.OnAuthenticationFailed();
                    if (++scan.FailedAttempts == 5 && _fingerprintScan == scan)
                        EndFingerprintScan(FingerprintState.ErrorLockout, "Zu viele Versuche. Versuche es später erneut.");
                    return true;
                case "cancel":
                    EndFingerprintScan(FingerprintState.ErrorUserCanceled, "Fingerabdruckvorgang vom Nutzer abgebrochen.");
                    return true;
                default:
                    return false;
            }
        }

        void EndFingerprintScan(FingerprintState error, string message)
        {
            var scan = _fingerprintScan;
            _fingerprintScan = null;
            scan.Callback.OnAuthenticationError((int)error, new Java.Lang.String(message));
        }
    }
}
