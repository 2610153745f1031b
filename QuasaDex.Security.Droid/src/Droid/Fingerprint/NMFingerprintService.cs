/*
 * Reports fingerprint support through AndroidX FingerprintManagerCompat and runs plain fingerprint
 * scans. No state is cached: each property read resolves the application context through MvvmCross
 * and fetches a fresh manager. RequestFingerprintAuthorization builds a UI helper, optionally sets
 * its hint, and passes no crypto object, so no keystore key takes part.
 */
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using AndroidX.Core.Hardware.Fingerprint;
using MvvmCross.Platform;
using MvvmCross.Platform.Droid;
using QuasaDex.Security.Core.Fingerprint;

namespace QuasaDex.Security.Droid.Fingerprint
{
    public class NMFingerprintService : INMFingerprintService
    {
        #region State

        private readonly INMFingerprintUiServiceAndroid _fingerprintUiService;

        #endregion

        public NMFingerprintService(INMFingerprintUiServiceAndroid fingerprintUiService)
        {
            _fingerprintUiService = fingerprintUiService;
        }

        #region Computed properties

        /// <summary>
        /// Resolved on every read, so the MvvmCross Android setup must have registered
        /// IMvxAndroidGlobals before any property is used.
        /// </summary>
        private Context ApplicationContext => Mvx.Resolve<IMvxAndroidGlobals>().ApplicationContext;

        private FingerprintManagerCompat FingerprintManager => FingerprintManagerCompat.From(ApplicationContext);

        public NMFingerprintHardwareState FingerprintHardwareState
        {
            get
            {
                var fingerprintManager = FingerprintManager;
                // Without hardware the result is Unavailable, whether or not fingerprints are
                // enrolled.
                if (!fingerprintManager.IsHardwareDetected)
                {
                    return NMFingerprintHardwareState.Unavailable;
                }

                // With hardware present, only enrolled fingerprints make the state
                // AvailableAndUsable; otherwise it is AvailableButNotUsable.
                return fingerprintManager.HasEnrolledFingerprints
                    ? NMFingerprintHardwareState.AvailableAndUsable
                    : NMFingerprintHardwareState.AvailableButNotUsable;
            }
        }

        /// <summary>
        /// Only the hardware is checked, so a device with no enrolled fingerprints still reports
        /// Fingerprint here, while FingerprintHardwareState says it is not usable.
        /// </summary>
        public NMBiometryType BiometryType =>
            FingerprintManager.IsHardwareDetected ? NMBiometryType.Fingerprint : NMBiometryType.Unavailable;

        #endregion

        #region Public methods

        /// <summary>
        /// Android shows no fallback button, so fallbackButtonTitle is not used.
        /// </summary>
        public Task<bool> RequestFingerprintAuthorization(string hintText, CancellationToken cancellationToken, string fallbackButtonTitle = null)
        {
            var fingerprintUiHelper = _fingerprintUiService.CreateFingerprintUiHelper();
            if (hintText != null)
            {
                // A null hint keeps the helper's own default text.
                fingerprintUiHelper.HintText = hintText;
            }

            return fingerprintUiHelper.AuthenticateAsync(null, cancellationToken);
        }

        #endregion
    }
}
