// Part of the Android stand-in: androidx FingerprintManagerCompat.
using Android.Content;
using Android.StandIn;
using AndroidX.Core.OS;
using Java.Lang;
using Javax.Crypto;

namespace AndroidX.Core.Hardware.Fingerprint
{
    public class FingerprintManagerCompat : Object
    {
        readonly Phone _phone;

        FingerprintManagerCompat(Phone phone)
        {
            _phone = phone;
        }

        public static FingerprintManagerCompat From(Context context) => new FingerprintManagerCompat(context.Phone);

        public bool IsHardwareDetected => _phone.FingerprintHardwarePresent;

        public bool HasEnrolledFingerprints => _phone.FingerprintHardwarePresent && _phone.FingerprintsEnrolled;

        /// <summary>
        /// The flags and handler are ignored here and the phone reports through the callback;
        /// AndroidX delivers the callbacks on the given handler.
        /// </summary>
        public void Authenticate(CryptoObject crypto, int flags, CancellationSignal cancel, AuthenticationCallback callback, Object handler)
        {
            if (cancel != null && cancel.IsCanceled)
                return;
            var scan = _phone.StartFingerprintScan(crypto, callback);
            if (cancel != null && scan != null)
                cancel.OnCancel = () => _phone.CancelFingerprintScan(scan);
        }

        public class CryptoObject : Object
        {
            public CryptoObject(Cipher cipher)
            {
                Cipher = cipher;
            }

            public Cipher Cipher { get; }
        }

        public sealed class AuthenticationResult : Object
        {
            internal AuthenticationResult(CryptoObject cryptoObject)
            {
                CryptoObject = cryptoObject;
            }

            public CryptoObject CryptoObject { get; }
        }

        public abstract class AuthenticationCallback : Object
        {
            public virtual void OnAuthenticationSucceeded(AuthenticationResult result) { }

            public virtual void OnAuthenticationFailed() { }

            public virtual void OnAuthenticationError(int errMsgId, ICharSequence errString) { }

            public virtual void OnAuthenticationHelp(int helpMsgId, ICharSequence helpString) { }
        }
    }
}
