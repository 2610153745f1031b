// Part of the Android stand-in: javax.crypto.spec.SecretKeySpec and IvParameterSpec.
using Java.Security;
using Java.Security.Spec;

namespace Javax.Crypto.Spec
{
    public class SecretKeySpec : Java.Lang.Object, IKey
    {
        public SecretKeySpec(byte[] key, string algorithm)
        {
            Key = (byte[])key.Clone();
            Algorithm = algorithm;
        }

        public string Algorithm { get; }

        internal byte[] Key { get; }

        // Set for a keystore key that only a cipher authenticated by a fingerprint scan may use.
        internal bool UserAuthenticationRequired { get; set; }
    }

    public class IvParameterSpec : Java.Lang.Object, IAlgorithmParameterSpec
    {
        readonly byte[] _iv;

        public IvParameterSpec(byte[] iv)
        {
            _iv = (byte[])iv.Clone();
        }

        public byte[] GetIV() => (byte[])_iv.Clone();
    }
}
