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

        public static KeyGenerator GetInstance(string algorithm, string provider)
        {
            if (provider != "AndroidKeyStore")
                throw new NoSuchProviderException(provider);
            if (algorithm != "AES")
                throw new NoSuchAlgorithmException(algorithm);
            return new KeyGenerator();
        }

        public void Init(IAlgorithmParameterSpec spec)
        {
            _spec = spec as KeyGenParameterSpec ?? throw new InvalidAlgorithmParameterException("unsupported spec " + spec);
        }

        public void GenerateKey()
        {
            if (_spec == null)
                throw new InvalidAlgorithmParameterException("generator not initialized");
            var key = new byte[(_spec.KeySize > 0 ? _spec.KeySize : 256) / 8];
            new SecureRandom().NextBytes(key);
            KeyStore.Store(_spec.KeystoreAlias, "AES", key, _spec.IsUserAuthenticationRequired);
        }
    }
}
