using System;
using MvvmCross.Platform;
using QuasaDex.Data.Core.UserPreferences;
using QuasaDex.Security.Core.SecureStorage;
using QuasaDex.Security.Droid.Encryption;

namespace QuasaDex.Security.Droid.SecureStorage
{
    /// <summary>
    /// Values are encrypted by the keystore service and kept, with their IV, in the user
    /// preferences under the key with a prefix of their own.
    /// </summary>
    public class NMSecureUserPreferencesService : AbstractNMSecureUserPreferencesService
    {
        private const string KeyPrefix = "NMSecure.";
        private const char Separator = ':';
        private readonly INMKeystoreService _keystoreService;
        private readonly INMUserPreferencesService _userPreferencesService;

        public NMSecureUserPreferencesService(INMKeystoreService keystoreService, INMUserPreferencesService userPreferencesService)
        {
            _keystoreService = keystoreService;
            _userPreferencesService = userPreferencesService;
        }

        /// <summary>
        /// A value that can no longer be decrypted, e.g. after the key was renewed, reads as missing.
        /// </summary>
        public override string GetString(string key)
        {
            var stored = _userPreferencesService.GetString(KeyPrefix + key);
            if (stored == null)
                return null;

            try
            {
                var parts = stored.Split(Separator);
                return _keystoreService.Decrypt(new NMEncryptedData(Convert.FromBase64String(parts[0]), Convert.FromBase64String(parts[1])));
            }
            catch (NMKeystoreException exception)
            {
                Mvx.Error("Failed to decrypt secure user preference {0}: {1}", key, exception);
                return null;
            }
        }

        /// <summary>
        /// A key found not valid has been removed by the keystore service; a fresh one is made and
        /// the value encrypted with it.
        /// </summary>
        public override void PutString(string key, string value)
        {
            if (value == null)
            {
                Remove(key);
                return;
            }

            NMEncryptedData encrypted;
            try
            {
                encrypted = _keystoreService.Encrypt(value);
            }
            catch (NMKeyNotValidException)
            {
                _keystoreService.InitializeKeys();
                encrypted = _keystoreService.Encrypt(value);
            }

            _userPreferencesService.PutString(KeyPrefix + key,
                Convert.ToBase64String(encrypted.Data) + Separator + Convert.ToBase64String(encrypted.InitializationVector));
        }

        public override void Remove(string key)
        {
            _userPreferencesService.Remove(KeyPrefix + key);
        }
    }
}
