// Part of the Android stand-in: javax.crypto.Cipher (AES/CBC, RSA/ECB) on .NET's cryptography.
using System.Security.Cryptography;
using Java.Security;
using Java.Security.Spec;
using Javax.Crypto.Spec;

namespace Javax.Crypto
{
    public enum CipherMode
    {
        EncryptMode = 1,
        DecryptMode = 2
    }

    public class Cipher : Java.Lang.Object
    {
        readonly string _algorithm;
        CipherMode _mode;
        IKey _key;
        byte[] _iv;

        Cipher(string algorithm)
        {
            _algorithm = algorithm;
        }

        // Set by the fingerprint sensor when a scan authenticated this cipher; good for one operation.
        internal bool UserAuthenticated { get; set; }

        /// <summary>
        /// Only the algorithm before the first slash counts: AES always runs as CBC with PKCS7
        /// padding and RSA with PKCS#1 padding, and an unknown transformation is not rejected as
        /// Android would.
        /// </summary>
        public static Cipher GetInstance(string transformation) => new Cipher(transformation.Split('/')[0]);

        public void Init(CipherMode mode, IKey key) => Init(mode, key, null);

        public void Init(CipherMode mode, IKey key, IAlgorithmParameterSpec parameters)
        {
            _iv = null;
            if (_algorithm == "AES")
            {
                if (!(key is SecretKeySpec secret) || secret.Algorithm != "AES" || secret.Key.Length is not (16 or 24 or 32))
                    throw new InvalidKeyException("no AES key");
                _iv = (parameters as IvParameterSpec)?.GetIV();
                // Decrypting without an IV also gets a random one here, where Android refuses the
                // call.
                if (_iv == null)
                    new SecureRandom().NextBytes(_iv = new byte[16]);
            }
            _mode = mode;
            _key = key;
            UserAuthenticated = false;
        }

        public byte[] GetIV() => (byte[])_iv?.Clone();

        public byte[] DoFinal(byte[] input)
        {
            if (_key is SecretKeySpec { UserAuthenticationRequired: true } && !UserAuthenticated)
                throw new IllegalBlockSizeException("Key user not authenticated");
            UserAuthenticated = false;
            try
            {
                if (_algorithm == "AES")
                {
                    using (var aes = Aes.Create())
                    {
                        aes.Key = ((SecretKeySpec)_key).Key;
                        if (_mode == CipherMode.EncryptMode)
                            return aes.EncryptCbc(input, _iv, PaddingMode.PKCS7);
                        return aes.DecryptCbc(input, _iv, PaddingMode.PKCS7);
                    }
                }
                using (var rsa = RSA.Create())
                {
                    if (_mode == CipherMode.EncryptMode)
                    {
                        rsa.ImportSubjectPublicKeyInfo(((RsaPublicKey)_key).SubjectPublicKeyInfo, out _);
                        return rsa.Encrypt(input, RSAEncryptionPadding.Pkcs1);
                    }
                    rsa.ImportPkcs8PrivateKey(((RsaPrivateKey)_key).Pkcs8, out _);
                    return rsa.Decrypt(input, RSAEncryptionPadding.Pkcs1);
                }
            }
            catch (CryptographicException exception)
            {
                throw new BadPaddingException(exception.Message, exception);
            }
        }
    }
}
