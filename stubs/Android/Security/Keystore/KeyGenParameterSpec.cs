// Part of the Android stand-in: android.security.keystore.KeyGenParameterSpec and its types.
using System;
using Java.Math;
using Java.Security;
using Java.Security.Spec;
using Java.Util;
using Javax.Security.Auth.X500;

namespace Android.Security.Keystore
{
    [Flags]
    public enum KeyStorePurpose
    {
        Encrypt = 1,
        Decrypt = 2
    }

    public class KeyPermanentlyInvalidatedException : InvalidKeyException { }

    public class KeyGenParameterSpec : Java.Lang.Object, IAlgorithmParameterSpec
    {
        KeyGenParameterSpec() { }

        public string KeystoreAlias { get; private set; }

        public int KeySize { get; private set; } = -1;

        public bool IsUserAuthenticationRequired { get; private set; }

        public class Builder : Java.Lang.Object
        {
            readonly KeyGenParameterSpec _spec = new KeyGenParameterSpec();

            /// <summary>
            /// The purposes are dropped, so a key may be used for any operation.
            /// </summary>
            public Builder(string keystoreAlias, KeyStorePurpose purposes)
            {
                _spec.KeystoreAlias = keystoreAlias;
            }

            // The stand-in's keys are not bound to their purposes, block modes, paddings or certificate data.
            public Builder SetBlockModes(params string[] blockModes) => this;

            public Builder SetEncryptionPaddings(params string[] paddings) => this;

            public Builder SetCertificateNotBefore(Date date) => this;

            public Builder SetCertificateNotAfter(Date date) => this;

            public Builder SetCertificateSerialNumber(BigInteger serialNumber) => this;

            public Builder SetCertificateSubject(X500Principal subject) => this;

            public Builder SetKeySize(int keySize)
            {
                _spec.KeySize = keySize;
                return this;
            }

            public Builder SetUserAuthenticationRequired(bool required)
            {
                _spec.IsUserAuthenticationRequired = required;
                return this;
            }

            public KeyGenParameterSpec Build() => _spec;
        }
    }
}
