/*
 * Remembers which views a fingerprint prompt should use and builds NMFingerprintUiHelper instances
 * from them. InitializeDefaultDialogUi clears the views so the helper shows its own dialog, and
 * InitializeCustomUi stores the caller's views and optional icon overrides.
 * CreateFingerprintUiHelper reads this shared state when it is called, so the last Initialize call
 * before it decides the mode.
 */
using MvvmCross.Platform;
using MvvmCross.Platform.Droid;
using Android.Widget;
using Android.Content;

namespace QuasaDex.Security.Droid.Fingerprint
{
    public interface INMFingerprintUiServiceAndroid
    {
        void InitializeDefaultDialogUi();

        void InitializeCustomUi(
            ImageView fingerprintIconImageView,
            TextView statusTextView,
            int neutralFingerprintIconResourceId = 0,
            int successFingerprintIconResourceId = 0,
            int errorFingerprintIconResourceId = 0);

        NMFingerprintUiHelper CreateFingerprintUiHelper();
    }

    public class NMFingerprintUiServiceAndroid : INMFingerprintUiServiceAndroid
    {
        #region Computed properties

        private Context ApplicationContext => Mvx.Resolve<IMvxAndroidGlobals>().ApplicationContext;

        #endregion

        #region State 

        private ImageView _fingerprintIconImageView;
        private TextView _statusTextView;

        /// <summary>
        /// Zero means no override: CreateFingerprintUiHelper then keeps the helper's own default
        /// icon.
        /// </summary>
        private int _neutralFingerprintIconResourceId = 0;
        private int _successFingerprintIconResourceId = 0;
        private int _errorFingerprintIconResourceId = 0;

        #endregion

        #region Public methods 

        public void InitializeDefaultDialogUi()
        {
            // Icon ids from an earlier InitializeCustomUi are kept but have no effect, because the
            // dialog path ignores them.
            _fingerprintIconImageView = null;
            _statusTextView = null;
        }

        public void InitializeCustomUi(
            ImageView fingerprintIconImageView,
            TextView statusTextView,
            int neutralFingerprintIconResourceId = 0,
            int successFingerprintIconResourceId = 0,
            int errorFingerprintIconResourceId = 0)
        {
            _fingerprintIconImageView = fingerprintIconImageView;
            _statusTextView = statusTextView;

            _neutralFingerprintIconResourceId = neutralFingerprintIconResourceId;
            _successFingerprintIconResourceId = successFingerprintIconResourceId;
            _errorFingerprintIconResourceId = errorFingerprintIconResourceId;
        }

        /// <summary>
        /// Create a new NMFingerprintUiHelper with the UI elements that have been initialized.
        /// If InitializeDefaultDialogUi has been called, a default dialog that has a fingerprint icon
        /// and gives status text will show up. Otherwise, NMFingerprintUiHelper will be initialized with
        /// the UI elements passed to InitializeCustomUi.
        /// </summary>
        public NMFingerprintUiHelper CreateFingerprintUiHelper()
        {
            // If either view is missing, dialog mode is chosen even after InitializeCustomUi, and
            // any icon overrides are dropped.
            if (_fingerprintIconImageView == null || _statusTextView == null)
            {
                return new NMFingerprintUiHelper(ApplicationContext);
            }

            // The three-argument constructor sets no texts, so HintText, SuccessText and ErrorText
            // stay null, and colors keep their initializer values, unless they are set on the
            // returned helper.
            var fingerprintUiHelper = new NMFingerprintUiHelper(
                ApplicationContext,
                _fingerprintIconImageView,
                _statusTextView);

            // Each nonzero id replaces its matching default. For example, passing only a success
            // id changes just the success icon.
            if (_neutralFingerprintIconResourceId != 0)
            {
                fingerprintUiHelper.NeutralFingerprintIconResourceId = _neutralFingerprintIconResourceId;
            }

            if (_successFingerprintIconResourceId != 0)
            {
                fingerprintUiHelper.SuccessFingerprintIconResourceId = _successFingerprintIconResourceId;
            }

            if (_errorFingerprintIconResourceId != 0)
            {
                fingerprintUiHelper.ErrorFingerprintIconResourceId = _errorFingerprintIconResourceId;
            }

            return fingerprintUiHelper;
        }

        #endregion
    }
}
