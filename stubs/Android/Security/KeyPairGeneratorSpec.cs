// Part of the Android stand-in: android.security.KeyPairGeneratorSpec (before API 23).
using Android.Content;
using Java.Math;
using Java.Security.Spec;
using Java.Util;
using Javax.Security.Auth.X500;

namespace Android.Security
{
    public class KeyPairGeneratorSpec : Java.Lang.Object, IAlgorithmParameterSpec
    {
        KeyPairGeneratorSpec() { }

        public string KeystoreAlias { get; private set; }

        public int KeySize { get; private set; } = -1;

        public class Builder : Java.Lang.Object
        {
            readonly KeyPairGeneratorSpec _spec = new KeyPairGeneratorSpec();

            public Builder(Context context) { }

            public Builder SetAlias(string alias)
            {
                _spec.KeystoreAlias = alias;
                return this;
            }

            // The stand-in's keys are not bound to their certificate data.
            public Builder SetSubject(X500Principal subject) => this;

            public Builder SetSerialNumber(BigInteger serialNumber) => this;

            public Builder SetStartDate(Date date) => this;

            public Builder SetEndDate(Date date) => this;

            public Builder SetKeySize(int keySize)
            {
                _spec.KeySize = keySize;
                return this;
            }

            /// <summary>
            /// Never checks that the alias, subject, serial number and dates were set, which
            /// Android's builder requires.
            /// </summary>
            public KeyPairGeneratorSpec Build() => _spec;
        }
    }
}
