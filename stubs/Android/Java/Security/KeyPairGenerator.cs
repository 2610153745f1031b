// Part of the Android stand-in: java.security.KeyPairGenerator for RSA keys in the AndroidKeyStore.
using Android.Security;
using Android.Security.Keystore;
using Java.Security.Spec;

namespace Java.Security
{
    public class KeyPairGenerator : Java.Lang.Object
    {
        string _alias;
        int _keySize;

        KeyPairGenerator() { }

        /// <summary>
        /// Ignores the algorithm and the provider and always makes RSA keys; Android throws for an
        /// unknown algorithm.
        /// </summary>
        public static KeyPairGenerator GetInstance(string algorithm, string provider) => new KeyPairGenerator();

        public void Initialize(IAlgorithmParameterSpec spec)
        {
            switch (spec)
            {
                case KeyGenParameterSpec keyGenSpec:
                    (_alias, _keySize) = (keyGenSpec.KeystoreAlias, keyGenSpec.KeySize);
                    break;
                case KeyPairGeneratorSpec pairSpec:
                    (_alias, _keySize) = (pairSpec.KeystoreAlias, pairSpec.KeySize);
                    break;
            }
        }

        public void GenerateKeyPair()
        {
            using (var rsa = System.Security.Cryptography.RSA.Create(_keySize > 0 ? _keySize : 2048))
                KeyStore.Store(_alias, "RSA", rsa.ExportPkcs8PrivateKey(), false);
        }
    }
}
