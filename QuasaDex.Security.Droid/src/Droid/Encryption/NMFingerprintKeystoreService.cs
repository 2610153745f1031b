/*
 * Encrypts and decrypts strings with an AES key in the Android keystore that requires user
 * authentication, so its ciphers are handed out wrapped in fingerprint CryptoObjects. CreateKey
 * generates the key under a fixed alias, and the two CreateCryptoObject methods load that key and
 * initialize a CBC cipher for one direction. Once the caller has authenticated a CryptoObject,
 * Encrypt returns the ciphertext with the cipher's IV, and Decrypt needs a CryptoObject built from
 * that same IV. The keystore and generator fields set in the constructor are shared by every later
 * call.
 */
using System;
using System.Text;
using Android.Runtime;
using AndroidX.Core.Hardware.Fingerprint;
using Java.Security;
using Java.Security.Cert;
using Java.Security.Spec;
using MvvmCross.Platform;

namespace QuasaDex.Security.Droid.Encryption
{
    public interface INMFingerprintKeystoreService
    {
        void CreateKey();
        
        FingerprintManagerCompat.CryptoObject CreateCryptoObjectForAuthenticatingEncryption();
        
        FingerprintManagerCompat.CryptoObject CreateCryptoObjectForAuthenticatingDecryption(byte[] initializationVector);
        
        NMEncryptedData Encrypt(FingerprintManagerCompat.CryptoObject cryptoObject, string input);
        
        string Decrypt(FingerprintManagerCompat.CryptoObject cryptoObject, byte[] input);
    }
    
    public class NMFingerprintKeystoreService : INMFingerprintKeystoreService
    { 
        /// <summary>
        /// Alias of the fingerprint-bound AES key. CreateKey stores the key under it and
        /// CreateCipher looks it up again, so both must use this one name.
        /// </summary>
        private const string KeyName = "NMKeychain";
        private KeyStore _keyStore;
        private Javax.Crypto.KeyGenerator _keyGenerator;

        /// <summary>
        /// Lookup failures are traced, not rethrown. A field not yet assigned stays null, and
        /// CreateKey and CreateCipher use both fields without a null check.
        /// </summary>
        public NMFingerprintKeystoreService()
        {
            try
            {
                InitializeKeyStore();
                InitializeKeyGenerator();
            }
            catch (Exception ex)
            {
                Mvx.Trace("Failed to initialize NMKeystoreService. "
                          + "Using the service will result in NullReferenceExceptions. "
                          + "Exception: {0}", ex);
            }
        }

        private void InitializeKeyStore()
        {
            try
            {
                _keyStore = KeyStore.GetInstance("AndroidKeyStore");
            }
            catch (KeyStoreException keyStoreException)
            {
                throw new Exception("Failed to get an instance of KeyStore", keyStoreException);
            }
        }

        private void InitializeKeyGenerator()
        {
            try
            {
                // The generator comes from the AndroidKeyStore provider, so the keys it creates
                // stay inside the keystore and are reached only by alias.
                _keyGenerator = Javax.Crypto.KeyGenerator.GetInstance("AES", "AndroidKeyStore");
                
            }
            catch (NoSuchAlgorithmException noSuchAlgorithmException)
            {
                throw new Exception("Failed to get an instance of KeyGenerator", noSuchAlgorithmException);
            }
            catch (NoSuchProviderException noSuchProviderException)
            {
                throw new Exception("Failed to get an instance of KeyGenerator", noSuchProviderException);
            }
        }
        
        public void CreateKey()
        {
            
            try
            {
                _keyStore.Load(null);
                // The key may only encrypt and decrypt with CBC and PKCS7 padding, which matches
                // the AES/CBC/PKCS7Padding that CreateCipher requests. Because user authentication
                // is required, a cipher built on this key works only after its CryptoObject has
                // been authenticated.
                _keyGenerator.Init(new Android.Security.Keystore.KeyGenParameterSpec.Builder(
                    KeyName,
                    Android.Security.Keystore.KeyStorePurpose.Encrypt | Android.Security.Keystore.KeyStorePurpose.Decrypt)
                    .SetBlockModes("CBC")
                    .SetUserAuthenticationRequired(true)
                    .SetEncryptionPaddings("PKCS7Padding")
                    .Build());
                _keyGenerator.GenerateKey();
            }
            catch (NoSuchAlgorithmException noSuchAlgorithmException)
            {
                throw new Exception("Failed to create key", noSuchAlgorithmException);
            }
            catch (InvalidAlgorithmParameterException invalidAlgorithmParameterException)
            {
                throw new Exception("Failed to create key", invalidAlgorithmParameterException);
            }
            catch (CertificateException certificateException)
            {
                throw new Exception("Failed to create key", certificateException);
            }
            catch (Java.IO.IOException ioException)
            {
                throw new Exception("Failed to create key", ioException);
            }
        }

        public FingerprintManagerCompat.CryptoObject CreateCryptoObjectForAuthenticatingEncryption()
        {
            // No IV is passed, so the provider picks a fresh random one at init. Encrypt reads it
            // back with GetIV so it can be stored for decryption.
            var cipher = CreateCipher(Javax.Crypto.CipherMode.EncryptMode);
            return new FingerprintManagerCompat.CryptoObject(cipher);
        }

        public FingerprintManagerCompat.CryptoObject CreateCryptoObjectForAuthenticatingDecryption(byte[] initializationVector)
        {
            // The IV must be the one returned in NMEncryptedData from Encrypt. With a different
            // IV, CBC cannot recover the first block.
            var cipher = CreateCipher(Javax.Crypto.CipherMode.DecryptMode, initializationVector);
            return new FingerprintManagerCompat.CryptoObject(cipher);
        }

        private Javax.Crypto.Cipher CreateCipher(Javax.Crypto.CipherMode cipherMode, byte[] initializationVector = null)
        {
            try
            {
                _keyStore.Load(null);
                // The key is fetched by alias on every call rather than cached, so each
                // CryptoObject uses whatever key is stored under KeyName at that moment.
                var key = _keyStore.GetKey(KeyName, null);
                var newCipher = Javax.Crypto.Cipher.GetInstance("AES/CBC/PKCS7Padding");
                
                if (initializationVector == null)
                {
                   newCipher.Init(cipherMode, key); 
                }
                else
                {
                    newCipher.Init(cipherMode, key, new Javax.Crypto.Spec.IvParameterSpec(initializationVector));
                }
                
                return newCipher;
            }
            catch (Android.Security.Keystore.KeyPermanentlyInvalidatedException keyPermanentlyInvalidatedException)
            {
                // KeyPermanentlyInvalidatedException derives from InvalidKeyException, so this
                // catch has to stay ahead of the InvalidKeyException one. It reaches the caller
                // with its own type, while the other listed failures become a plain Exception.
                throw keyPermanentlyInvalidatedException;
            }
            catch (NoSuchAlgorithmException noSuchAlgorithmException)
            {
                throw new Exception("Failed to get an instance of Cipher", noSuchAlgorithmException);
            }
            catch (Javax.Crypto.NoSuchPaddingException noSuchPaddingException)
            {
                throw new Exception("Failed to get an instance of Cipher", noSuchPaddingException);
            }
            catch (KeyStoreException keyStoreException)
            {
                throw new Exception("Failed to init Cipher", keyStoreException);
            }
            catch (CertificateException certificateException)
            {
                throw new Exception("Failed to init Cipher", certificateException);
            }
            catch (UnrecoverableKeyException unrecoverableKeyException)
            {
                throw new Exception("Failed to init Cipher", unrecoverableKeyException);
            }
            catch (InvalidKeyException invalidKeyException)
            {
                throw new Exception("Failed to init Cipher", invalidKeyException);
            }
            catch (Java.IO.IOException ioException)
            {
                throw new Exception("Failed to init Cipher", ioException);
            }
        }

        /// <summary>
        /// Expects a CryptoObject from CreateCryptoObjectForAuthenticatingEncryption that has
        /// passed fingerprint authentication. Padding and block-size failures are logged and return
        /// null instead of throwing, so callers have to check for null.
        /// </summary>
        public NMEncryptedData Encrypt(FingerprintManagerCompat.CryptoObject cryptoObject, string input)
        {
            try
            {
                // Decrypt turns the bytes back into text with the same Encoding.Default, and the
                // round trip depends on both sides matching.
                var clear = Encoding.Default.GetBytes(input);
                var encrypted = cryptoObject.Cipher.DoFinal(clear);
                // GetIV returns the IV chosen when the cipher was initialized. Keeping it with the
                // ciphertext is what lets CreateCryptoObjectForAuthenticatingDecryption rebuild a
                // matching cipher.
                return new NMEncryptedData(encrypted, cryptoObject.Cipher.GetIV());
            }
            catch (Javax.Crypto.BadPaddingException badPaddingException)
            {
                Mvx.Error("Failed to encrypt the data with the generated key: {0}", badPaddingException);
            }
            catch (Javax.Crypto.IllegalBlockSizeException illegalBlockSizeException)
            {
                Mvx.Error("Failed to encrypt the data with the generated key: {0}", illegalBlockSizeException);
            }

            return null;
        }

        public string Decrypt(FingerprintManagerCompat.CryptoObject cryptoObject, byte[] input)
        {
            // Unlike Encrypt, nothing is caught here, so any failure from DoFinal reaches the
            // caller unchanged.
            var decrypted = cryptoObject.Cipher.DoFinal(input);
            return Encoding.Default.GetString(decrypted);
        }
    }
}
