// Part of the Android stand-in: javax.crypto.KeyGenerator for AES keys in the AndroidKeyStore.
using Android.Security.Keystore;
using Java.Security;
using Java.Security.Spec;

namespace Javax.Crypto
{
    public class KeyGenerator : Java.Lang.Object
    {
        KeyGenParameterSpec _spec;

        KeyGenerator() { }

        /// <summary>
        /// Ignores the algorithm and the provider; keys are always AES and are stored in files.
        /// </summary>
        public static KeyGenerator GetInstance(string algorithm, string provider) => new KeyGenerator();

        public void Init(IAlgorithmParameterSpec spec)
        {
            _spec = (KeyGenParameterSpec)spec;
        }

        public void GenerateKey()
        {
            var key = new byte[(_spec.KeySize > 0 ? _spec.KeySize : 256) / 8];
            new SecureRandom().NextBytes(key);
            KeyStore.Store(_spec.KeystoreAlias, "AES", key, _spec.IsUserAuthenticationRequired);
        }
    }
}
