/*
 * Registers the Android security services in MvvmCross IoC as lazily built singletons when the
 * plugin is loaded. Each service is created, and its constructor dependencies resolved, on first
 * request, so the order of registration does not matter. The three certificate interfaces share
 * one instance through a single Lazy.
 */
using System;
using Android.Runtime;
using MvvmCross.Platform;
using MvvmCross.Platform.Plugins;
using QuasaDex.Security.Core.Certificates;
using QuasaDex.Security.Core.Fingerprint;
using QuasaDex.Security.Core.Hashes;
using QuasaDex.Security.Core.SecureStorage;
using QuasaDex.Security.Droid.Certificates;
using QuasaDex.Security.Droid.Encryption;
using QuasaDex.Security.Droid.Fingerprint;
using QuasaDex.Security.Droid.Hashes;
using QuasaDex.Security.Droid.SecureStorage;
using QuasaDex.Security.Shared;
using QuasaDex.Security.Shared.Certificates;

namespace QuasaDex.Security.Droid
{
    /// <summary>
    /// The Android half of the security library; PluginLoader has it loaded, and it registers the
    /// library's services. The keystore services need an INMUserPreferencesService from the app.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class Plugin : IMvxPlugin
    {
        public void Load()
        {
            // These are constructed on first resolve; NMFingerprintKeychainService, for example,
            // pulls in four services at that point, and the app's INMUserPreferencesService must
            // be registered by then.
            Mvx.LazyConstructAndRegisterSingleton<INMKeystoreService, NMKeystoreService>();
            Mvx.LazyConstructAndRegisterSingleton<INMFingerprintKeystoreService, NMFingerprintKeystoreService>();
            Mvx.LazyConstructAndRegisterSingleton<INMFingerprintUiServiceAndroid, NMFingerprintUiServiceAndroid>();
            Mvx.LazyConstructAndRegisterSingleton<INMFingerprintService, NMFingerprintService>();
            Mvx.LazyConstructAndRegisterSingleton<INMFingerprintKeychainService, NMFingerprintKeychainService>();
            Mvx.LazyConstructAndRegisterSingleton<INMSecureUserPreferencesService, NMSecureUserPreferencesService>();
            Mvx.LazyConstructAndRegisterSingleton<INMCryptoHashService, NMCryptoHashService>();
            Mvx.LazyConstructAndRegisterSingleton<INMCertificateLoaderService, NMCertificateLoaderService>();

            // A single Lazy wraps one IocConstruct call; all three factories below read its Value,
            // so resolving any of the three interfaces gives back the same object, not one
            // instance per interface.
            var certificateValidationService = new Lazy<NMSelfSignedCertificateValidationService>(
                () => Mvx.IocConstruct<NMSelfSignedCertificateValidationService>());
            Mvx.RegisterSingleton<INMSelfSignedCertificateValidationService>(() => certificateValidationService.Value);
            Mvx.RegisterSingleton<INMSelfSignedCertificateValidationServiceEx>(() => certificateValidationService.Value);
            Mvx.RegisterSingleton<INMCertificatePinner>(() => certificateValidationService.Value);
        }
    }
}
