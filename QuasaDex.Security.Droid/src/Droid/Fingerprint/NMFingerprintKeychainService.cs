/*
 * Stores each password under a fingerprint scan. SavePassword first gets an encryption
 * CryptoObject from the keystore service, then has the user scan, and only then encrypts and
 * writes the result to user preferences. LoadPassword reverses this: it reads the stored string,
 * builds a decryption CryptoObject from the saved IV, asks for a scan and decrypts. Authenticate
 * is shared by both paths and turns an unsuccessful scan into NMKeychainAccessException.
 * RemovePassword only deletes the preference entry and asks for no scan.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using AndroidX.Core.Hardware.Fingerprint;
using QuasaDex.Data.Core.UserPreferences;
using QuasaDex.Security.Core.Fingerprint;
using QuasaDex.Security.Core.Keychain;
using QuasaDex.Security.Droid.Encryption;

namespace QuasaDex.Security.Droid.Fingerprint
{
    /// <summary>
    /// Passwords are encrypted with the fingerprint-bound keystore key after a scan and kept, with
    /// their IV, in the user preferences under their key; reading one back takes another scan.
    /// </summary>
    public class NMFingerprintKeychainService : INMFingerprintKeychainService
    {
        #region State

        /// <summary>
        /// Joins the Base64 ciphertext and the Base64 IV; the Base64 alphabet has no ':', so a
        /// value written here always splits into exactly two parts.
        /// </summary>
        private const char Separator = ':';
        private readonly INMFingerprintKeystoreService _fingerprintKeystoreService;
        private readonly INMFingerprintUiServiceAndroid _fingerprintUiService;
        private readonly INMFingerprintService _fingerprintService;
        private readonly INMUserPreferencesService _userPreferencesService;

        #endregion

        public NMFingerprintKeychainService(
            INMFingerprintKeystoreService fingerprintKeystoreService,
            INMFingerprintUiServiceAndroid fingerprintUiService,
            INMFingerprintService fingerprintService,
            INMUserPreferencesService userPreferencesService)
        {
            _fingerprintKeystoreService = fingerprintKeystoreService;
            _fingerprintUiService = fingerprintUiService;
            _fingerprintService = fingerprintService;
            _userPreferencesService = userPreferencesService;
        }

        /// <summary>
        /// With the NMFingerprintService that Plugin registers, this is true only when hardware is
        /// detected and at least one fingerprint is enrolled.
        /// </summary>
        public bool CanAccessKeychain =>
            _fingerprintService.FingerprintHardwareState == NMFingerprintHardwareState.AvailableAndUsable;

        #region Public methods

        /// <summary>
        /// The keystore key is made on first use only, since a new key makes all saved passwords
        /// unreadable.
        /// </summary>
        public async Task SavePassword(string key, string password, CancellationToken cancellationToken)
        {
            FingerprintManagerCompat.CryptoObject cryptoObject;
            try
            {
                // Any exception here is treated as a missing key; a key is then made and the
                // crypto object is built once more.
                cryptoObject = _fingerprintKeystoreService.CreateCryptoObjectForAuthenticatingEncryption();
            }
            catch (Exception)
            {
                _fingerprintKeystoreService.CreateKey();
                // A second failure is not caught and reaches the caller, and nothing is stored.
                cryptoObject = _fingerprintKeystoreService.CreateCryptoObjectForAuthenticatingEncryption();
            }

            // The scan runs with the crypto object that Encrypt will use, so the scan must come
            // first; if it does not succeed, Authenticate throws and no entry is written.
            await Authenticate(cryptoObject, cancellationToken);

            var encrypted = _fingerprintKeystoreService.Encrypt(cryptoObject, password);
            // A null result becomes an exception, so no partial or empty entry is ever stored.
            if (encrypted == null)
            {
                throw new NMKeychainAccessException("Failed to encrypt the password");
            }

            // Overwrites any earlier value under the key; for example, ciphertext bytes {1,2,3}
            // and IV {4,5,6} are stored as "AQID:BAUG".
            _userPreferencesService.PutString(key,
                Convert.ToBase64String(encrypted.Data) + Separator + Convert.ToBase64String(encrypted.InitializationVector));
        }

        /// <summary>
        /// Null when nothing is saved under the key.
        /// </summary>
        public async Task<string> LoadPassword(string key, CancellationToken cancellationToken)
        {
            var stored = _userPreferencesService.GetString(key);
            // A missing entry returns null without asking for a scan.
            if (stored == null)
            {
                return null;
            }

            // parts[0] is the ciphertext and parts[1] is the IV, in the order SavePassword writes
            // them.
            var parts = stored.Split(Separator);
            FingerprintManagerCompat.CryptoObject cryptoObject;
            try
            {
                // The IV has to be known before the scan so the decryption cipher can be built;
                // any failure here, including a malformed Base64 IV, is reported before the user
                // is asked to scan.
                cryptoObject = _fingerprintKeystoreService.CreateCryptoObjectForAuthenticatingDecryption(Convert.FromBase64String(parts[1]));
            }
            catch (Exception exception)
            {
                throw new NMKeychainValueDecryptionNotPossibleException("The keystore key can't decrypt the password", exception);
            }

            // A refused scan throws NMKeychainAccessException, not the decryption exception, so
            // callers can tell a declined scan from an unreadable value.
            await Authenticate(cryptoObject, cancellationToken);

            try
            {
                return _fingerprintKeystoreService.Decrypt(cryptoObject, Convert.FromBase64String(parts[0]));
            }
            catch (Exception exception)
            {
                throw new NMKeychainValueDecryptionNotPossibleException("Failed to decrypt the password", exception);
            }
        }

        /// <summary>
        /// No scan is needed to delete a value, and the task completes at once.
        /// </summary>
        public Task RemovePassword(string key)
        {
            _userPreferencesService.Remove(key);
            return Task.CompletedTask;
        }

        #endregion

        #region Utility methods

        private async Task Authenticate(FingerprintManagerCompat.CryptoObject cryptoObject, CancellationToken cancellationToken)
        {
            // A new helper is created for every call; a false result becomes
            // NMKeychainAccessException, while exceptions from AuthenticateAsync itself pass
            // through unchanged.
            var fingerprintUiHelper = _fingerprintUiService.CreateFingerprintUiHelper();
            if (!await fingerprintUiHelper.AuthenticateAsync(cryptoObject, cancellationToken))
            {
                throw new NMKeychainAccessException("Fingerprint authentication did not succeed");
            }
        }

        #endregion
    }
}
