/*
 * Encrypts strings with a random 256-bit AES key that is stored in user preferences, wrapped by an
 * RSA key pair kept in the Android keystore. The constructor loads the keystore and makes sure the
 * RSA pair exists. If an existing pair has no migration flag yet, it is regenerated once and the
 * AES key is wrapped again. The constructor then creates the AES key if none is stored. Encrypt
 * and Decrypt unwrap the AES key on every call and run AES/CBC with the IV carried in
 * NMEncryptedData. If unwrapping fails, the stored key is removed and NMKeyNotValidException is
 * thrown. InitializeKeys then creates a new key, and that key cannot read data encrypted with the
 * old one.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Security;
using Android.Security.Keystore;
using Java.IO;
using Java.Math;
using Java.Security;
using Java.Security.Cert;
using Java.Security.Spec;
using Java.Util;
using Javax.Crypto;
using Javax.Crypto.Spec;
using Javax.Security.Auth.X500;
using MvvmCross.Platform;
using MvvmCross.Platform.Droid;
using QuasaDex.Data.Core.UserPreferences;
using Object = Java.Lang.Object;

namespace QuasaDex.Security.Droid.Encryption
{
    public interface INMKeystoreService
    {
        void InitializeKeys();
        NMEncryptedData Encrypt(string input);
        string Decrypt(NMEncryptedData input);
    }
    
    public class NMKeystoreService : INMKeystoreService
    {
        private const string KeyStoreTypeAndroidKeyStore = "AndroidKeyStore";
        private const string EncryptionPaddingPkcs5 = "PKCS5Padding";
        private const string RsaKeyName = "QuasaDex-RSA";
        /// <summary>
        /// AesKeyName is a preferences key, not a keystore alias: the RSA-wrapped AES key is stored
        /// under it as Base64 text.
        /// </summary>
        private const string AesKeyName = "QuasaDex-AES";
        /// <summary>
        /// Preference flag that is set once the RSA pair is known to be RsaKeyLength bits. While it
        /// is false, an existing pair is replaced at startup.
        /// </summary>
        private const string RsaKeyLengthMigrationKey = "RsaKeyLengthMigration";
        /// <summary>
        /// At 3072 bits the RSA output is 384 bytes, so PKCS#1 padding leaves room for at most 373
        /// bytes of input. The 32-byte AES key fits easily.
        /// </summary>
        private const int RsaKeyLength = 3072;
        private readonly INMUserPreferencesService _userPreferencesService;
        private KeyStore _keyStore;
        private KeyPairGenerator _keyPairGenerator;
        private readonly object _aesKeyLock = new object();

        public NMKeystoreService(INMUserPreferencesService userPreferencesService)
        {
            _userPreferencesService = userPreferencesService;
            
            try
            {
                _keyStore = KeyStore.GetInstance(KeyStoreTypeAndroidKeyStore);
                _keyStore.Load(null);
                _keyPairGenerator = KeyPairGenerator
                    .GetInstance("RSA", KeyStoreTypeAndroidKeyStore);

                // The RSA pair has to exist before InitializeKeys, which wraps a newly created AES
                // key with it.
                CreateRsaKey(RsaKeyName);
                
                InitializeKeys();
            }
            catch (Exception exception)
            {
                // Every failure becomes NMKeystoreException here, including an
                // NMKeyNotValidException raised when the migration cannot unwrap the old key.
                throw new NMKeystoreException("Failed to initialize NMKeystoreService", exception);
            }
        }

        /// <summary>
        /// Creates and stores a key only when no preference entry exists. A stored key is left
        /// alone even if it can no longer be unwrapped. After NMKeyNotValidException has removed
        /// the entry, calling this makes a fresh key.
        /// </summary>
        public void InitializeKeys()
        {
            var aesKey = _userPreferencesService.GetString(AesKeyName);
            if (aesKey == null)
            {
                var newAesKey = CreateAesKey();
                PutAesKey(newAesKey);
            }
        }

        public NMEncryptedData Encrypt(string input)
        {
            // UTF-8 is used both ways, so any string round-trips. For example, "hello" is 5 bytes
            // and pads to a single 16-byte AES block.
            var clear = System.Text.Encoding.UTF8.GetBytes(input);
            return EncryptWithAes(clear);
        }

        public string Decrypt(NMEncryptedData input)
        {
            // The IV must be the one returned with this ciphertext, because CBC needs it to
            // recover the first block.
            var decrypted = DecryptWithAes(input.Data, input.InitializationVector);
            return System.Text.Encoding.UTF8.GetString(decrypted);
        }

        #region AES encryption

        private NMEncryptedData EncryptWithAes(byte[] clear)
        {
            try
            {
                var aesKey = GetAesKey();

                // A fresh cipher is built for each call. Given no IV, it picks a random IV at
                // init, so encrypting the same text twice gives different ciphertexts.
                var cipher = CreateAesCipher(
                    aesKey,
                    CipherMode.EncryptMode);

                var encrypted = cipher.DoFinal(clear);
                var ivParameters = cipher.GetIV();

                return new NMEncryptedData(encrypted, ivParameters);
            }
            catch (NMKeyNotValidException keyNotValidException)
            {
                // NMKeyNotValidException keeps its own type, which lets callers tell a lost key
                // that InitializeKeys can replace apart from other failures, which become
                // NMKeystoreException.
                throw keyNotValidException;
            }
            catch (Exception exception)
            {
                throw new NMKeystoreException("Failed to encrypt with AES", exception);
            }
        }

        private byte[] DecryptWithAes(byte[] encrypted, byte[] iv)
        {
            try
            {
                var aesKey = GetAesKey();

                var cipher = CreateAesCipher(
                    aesKey,
                    CipherMode.DecryptMode,
                    iv);
                
                return cipher.DoFinal(encrypted);
            }
            catch (NMKeyNotValidException)
            {
                throw;
            }
            catch (Exception exception)
            {
                throw new NMKeystoreException("Failed to decrypt with AES", exception);
            }
        }

        private byte[] GetAesKey()
        {
            lock (_aesKeyLock)
            {
                var aesKey = GetDecryptedAesKey();

                // Having no stored key at all is reported as NMKeyNotValidException too, the same
                // type as a key that failed to unwrap.
                if (aesKey == null)
                {
                    throw new NMKeyNotValidException("AES key is not valid");
                }

                return aesKey;
            }
        }

        private byte[] CreateAesKey()
        {
            var bytes = new byte[32]; // 256 bits key
            var secureRandom = new SecureRandom();
            
            // The raw key bytes are stored only after PutAesKey has wrapped them with RSA.
            secureRandom.NextBytes(bytes);
            
            return bytes;
        }

        /// <summary>
        /// Returns null when no key is stored. Any failure to decode or unwrap deletes the stored
        /// entry before throwing, so the next InitializeKeys sees no key and creates a new one.
        /// </summary>
        private byte[] GetDecryptedAesKey()
        {
            var encryptedAesKeyString = _userPreferencesService.GetString(AesKeyName);

            if (encryptedAesKeyString != null)
            {
                try
                {
                    var encryptedAesKeyBytes = Convert.FromBase64String(encryptedAesKeyString);
                    var decryptedAesKeyBytes = DecryptWithRsa(encryptedAesKeyBytes);
                    
                    return decryptedAesKeyBytes;
                }
                catch (Exception exception)
                {
                    Mvx.Error("Error decrypting with RSA key. Removing AES key. Exception: {0}", exception);

                    _userPreferencesService.Remove(AesKeyName);

                    throw new NMKeyNotValidException("Keys are not valid, reinitialization required");
                }
            }
            else
            {
                return null;
            }
        }

        private void PutAesKey(byte[] decryptedAesKey)
        {
            // For a 3072-bit key the RSA output is 384 bytes, which Base64 turns into a
            // 512-character string.
            var encryptedAesKey = EncryptWithRsa(decryptedAesKey);
            var encodedAesKey = Convert.ToBase64String(encryptedAesKey);
            _userPreferencesService.PutString(AesKeyName, encodedAesKey);
        }

        /// <summary>
        /// The raw bytes become a SecretKeySpec used outside the keystore. Only the wrapping RSA
        /// key lives in the keystore.
        /// </summary>
        private Cipher CreateAesCipher(byte[] key, CipherMode cipherMode, byte[] initializationVector = null)
        {
            try
            {
                var keySpec = new SecretKeySpec(key, "AES");
                var cipher = Cipher.GetInstance($"AES/CBC/{EncryptionPaddingPkcs5}");
                
                if (initializationVector == null)
                {
                    cipher.Init(cipherMode, keySpec);
                }
                else
                {
                    cipher.Init(cipherMode, keySpec, new IvParameterSpec (initializationVector));
                }

                return cipher;
            }
            catch (Exception exception)
            {
                throw new NMKeystoreException("Failed to initialize AES cipher", exception);
            }
        }

        #endregion

        #region RSA encryption

        private byte[] EncryptWithRsa(byte[] decryptedInput)
        {
            try
            {
                var cipher = CreateRsaCipher(RsaKeyName, CipherMode.EncryptMode);

                return cipher.DoFinal(decryptedInput);
            }
            catch (Exception exception)
            {
                throw new NMKeystoreException("Failed to encrypt using RSA", exception);
            }
        }

        private byte[] DecryptWithRsa(byte[] encryptedInput)
        {
            try
            {
                var cipher = CreateRsaCipher(RsaKeyName, CipherMode.DecryptMode);

                return cipher.DoFinal(encryptedInput);
            }
            catch (Exception exception)
            {
                throw new NMKeystoreException("Failed to decrypt using RSA", exception);
            }
        }
        
        private void CreateRsaKey(String name)
        {
            try
            {
                _keyStore.Load(null);

                InitializeGeneratorWithKey(name);
            }
            catch (Exception exception)
            {
                throw new NMKeystoreException("Failed to create RSA key in AndroidKeyStore", exception);
            }
        }

        private Cipher CreateRsaCipher(String keyName, CipherMode cipherMode)
        {
            try
            {
                // If the alias is missing or holds something other than a private-key entry, the
                // as-cast gives null. The dereference that follows then throws, and that surfaces
                // as NMKeystoreException.
                var entry = _keyStore.GetEntry(keyName, null);

                var privateKeyEntry = entry as KeyStore.PrivateKeyEntry;
                
                IKey key = null;
                // Wrapping uses the public key from the entry's certificate and unwrapping uses
                // the private key, so only the keystore can recover what PutAesKey stored.
                if (cipherMode == CipherMode.EncryptMode)
                {
                    key = privateKeyEntry.Certificate.PublicKey;
                }
                else if (cipherMode == CipherMode.DecryptMode)
                {
                    key = privateKeyEntry.PrivateKey;
                }
                else
                {
                    throw new Exception("Unsupported CipherMode: " + cipherMode);
                }

                var cipher = Cipher.GetInstance("RSA/ECB/PKCS1Padding");
                cipher.Init(cipherMode, key);
                
                return cipher;
            }
            catch (Exception exception)
            {
                throw new NMKeystoreException("Failed to initialize RSA cipher", exception);
            }
        }
        #endregion

        #region key store 
        private void InitializeGeneratorWithKey(String name)
        {
            // A missing entry means a new pair is generated at RsaKeyLength, so the migration flag
            // can be set right away. An existing entry goes to the migration check instead.
            var rsaEntry = _keyStore.GetEntry(name, null);

            if (rsaEntry == null)
            {
                Mvx.TaggedTrace("Secure",
                    "Initializing RSA key"
                );

                // KeyGenParameterSpec exists only from API 23 (M). Older devices use
                // KeyPairGeneratorSpec, which needs an application context.
                if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
                {
                    InitGeneratorWithKeyGenParameterSpec(_keyPairGenerator, name);                   

                }
                else
                {
                    InitGeneratorWithKeyPairGeneratorSpec(_keyPairGenerator, name);
                }

                _userPreferencesService.PutBool(RsaKeyLengthMigrationKey, true);
            }
            else
            {
                HandleRSAKeyLengthMigration(name);
            }
        }

        private void InitGeneratorWithKeyGenParameterSpec(KeyPairGenerator generator, String name)
        {
            var notBefore = Calendar.Instance;
            var notAfter = Calendar.Instance;
            notAfter.Add(CalendarField.Year, 30 /*Amount*/);

            // The self-signed certificate is valid from now for 30 years, with serial number 1 and
            // a subject built from the alias. No user-authentication requirement is set, so
            // wrapping and unwrapping run without a prompt.
            var spec = new KeyGenParameterSpec.Builder(
                    name,
                    KeyStorePurpose.Decrypt | KeyStorePurpose.Encrypt)
                .SetBlockModes("ECB")
                .SetEncryptionPaddings("PKCS1Padding")
                .SetCertificateNotBefore(notBefore.Time)
                .SetCertificateNotAfter(notAfter.Time)
                .SetCertificateSerialNumber(BigInteger.One)
                .SetCertificateSubject(new X500Principal("CN=" + name
                    + ", O=Android Authority"))
                .SetKeySize(RsaKeyLength)
                .Build();

            generator.Initialize(spec);
            generator.GenerateKeyPair();
        }

        private void InitGeneratorWithKeyPairGeneratorSpec(KeyPairGenerator generator, String name)
        {
            var context = Mvx.Resolve<IMvxAndroidGlobals>().ApplicationContext;
            var notBefore = Calendar.Instance;
            var notAfter = Calendar.Instance;
            notAfter.Add(CalendarField.Year, 30 /*Amount*/);

            var spec = new KeyPairGeneratorSpec.Builder(context)
                .SetAlias(name)
                .SetSubject(new X500Principal("CN=" + name + ", O=Android Authority"))
                .SetSerialNumber(BigInteger.One)
                .SetStartDate(notBefore.Time)
                .SetEndDate(notAfter.Time)
                .SetKeySize(RsaKeyLength)
                .Build();

            generator.Initialize(spec);
            generator.GenerateKeyPair();
        }

        /// <summary>
        /// Runs only while the flag is false. The order matters: the AES key is unwrapped with the
        /// old pair before the alias is deleted, because after deletion nothing can unwrap it. The
        /// regenerated pair then wraps it again.
        /// </summary>
        private void HandleRSAKeyLengthMigration(String name)
        {
            var isMigrated = _userPreferencesService.GetBool(RsaKeyLengthMigrationKey, false);
            if (isMigrated)
            {
                Mvx.TaggedTrace(
                    "Secure", 
                    "RSA key Migration won't run"
                );
                return;
            }
            
            Mvx.TaggedTrace(
                "Secure", 
                "RSA key Migration will run"
            );

            // If the old pair cannot unwrap the key, GetDecryptedAesKey removes it and throws
            // before anything is deleted. On the next start no key is stored, so the migration
            // replaces the pair and InitializeKeys creates a new AES key.
            var decryptedAesKey = GetDecryptedAesKey();

            _keyStore.DeleteEntry(name);

            InitializeGeneratorWithKey(name);
            
            // With no AES key stored there is nothing to wrap again.
            if (decryptedAesKey != null)
                PutAesKey(decryptedAesKey);
            
            _userPreferencesService.PutBool(RsaKeyLengthMigrationKey, true);
        }

        #endregion
    }
}
