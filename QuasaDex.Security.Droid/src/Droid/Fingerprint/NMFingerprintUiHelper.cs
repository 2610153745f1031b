/*
 * Drives a fingerprint scan and shows its progress in an icon and a status text, either inside its
 * own dialog fragment or in views supplied by the caller. StartListening starts the scan with a
 * new cancellation signal and shows the dialog. The platform then calls the overridden callbacks,
 * which update the views and raise one of the three events when the scan ends. StopListening
 * cancels the scan and marks the cancel as its own. A pending-scan counter keeps a late cancel
 * error from an earlier scan from being reported against a newer one.
 */
using System;
using System.Collections.Generic;
using Android;
using Android.Content;
using Android.Graphics;
using Android.Hardware.Fingerprint;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.Core.Hardware.Fingerprint;
using AndroidX.Core.OS;
using AndroidX.Fragment.App;
using Java.Lang;
using MvvmCross.Platform;
using MvvmCross.Platform.Droid.Platform;

namespace QuasaDex.Security.Droid.Fingerprint
{
    public class NMFingerprintUiHelper : FingerprintManagerCompat.AuthenticationCallback
    {
        #region Constants

        /// <summary>
        /// How long an error message stays up before ShowError's delayed reset brings back the hint
        /// and the neutral icon.
        /// </summary>
        private const long ErrorTimeoutInMillis = 1600L;
        private const long SuccessDelayInMillis = 1300L;
        private const string FingerprintAuthenticationDialogFragmentTag = "NMFingerprintUiHelper.FingerprintAuthenticationDialogFragment";

        #endregion
        
        #region State

        private readonly FingerprintManagerCompat _fingerprintManager;
        private readonly ImageView _fingerprintIconImageView;
        private readonly TextView _statusTextView;
        private NMFingerprintAuthenticationDialogFragment _fingerprintAuthenticationDialogFragment;
        private CancellationSignal _cancellationSignal;
        
        /// <summary>
        /// Set by StopListening and cleared by StartListening. While it is set, errors and dialog
        /// dismissals caused by our own cancel raise no event.
        /// </summary>
        private bool _selfCancelled;
        /// <summary>
        /// Scans started and not yet ended by a success or an error. The cancel error of a scan
        /// stopped here can come after the next StartListening; it ends the earlier scan and is
        /// not reported.
        /// </summary>
        private int _pendingScans;

        #endregion
        
        #region Initialization & Cleanup

        /// <summary>
        /// Dialog mode. The views come from the dialog fragment, and the texts plus the neutral and
        /// error icons and colors are loaded from resources, replacing the property initializers,
        /// which run first.
        /// </summary>
        public NMFingerprintUiHelper(Context context) : this(context, null, null)
        {
            HintText = context.Resources.GetString(Resource.String.FingerprintDialogHint);
            SuccessText = context.Resources.GetString(Resource.String.FingerprintDetectionSuccess);
            ErrorText = context.Resources.GetString(Resource.String.FingerprintDetectionError);

            NeutralTextColor = new Color(ContextCompat.GetColor(context, Android.Resource.Color.DarkerGray));
            NeutralFingerprintIconResourceId = Resource.Drawable.ic_fp_40px_fill_darkgrey;
            ErrorFingerprintIconResourceId = Resource.Drawable.ic_fp_40px_fill_grey;

            _fingerprintAuthenticationDialogFragment = new NMFingerprintAuthenticationDialogFragment();
            // DismissAuthenticationDialogIfNecessary unsubscribes before its own dismiss, so only
            // a dismissal from outside reaches this handler.
            _fingerprintAuthenticationDialogFragment.Dismissed += OnAuthenticationDialogDismissed;
        }

        public Color NeutralTextColor { get; set; } = Color.White; // fallback
        public Color SuccessTextColor { get; set; } = Color.Green; // fallback
        public Color ErrorTextColor { get; set; } = Color.Red; // fallback

        public int NeutralFingerprintIconResourceId { get; set; } = Resource.Drawable.ic_fp_40px_fill_grey;
        public int SuccessFingerprintIconResourceId { get; set; } = Resource.Drawable.ic_fp_40px_fill_green;
        public int ErrorFingerprintIconResourceId { get; set; } = Resource.Drawable.ic_fp_40px_fill_white;

        /// <summary>
        /// Custom-view mode. No dialog is created, so the views passed in receive every update.
        /// Either view may be null, in which case its updates are skipped.
        /// </summary>
        public NMFingerprintUiHelper(Context context, ImageView icon, TextView statusTextView)
        {
            _fingerprintManager = FingerprintManagerCompat.From(context);
            _fingerprintIconImageView = icon;
            _statusTextView = statusTextView;
        }

        #endregion

        public event EventHandler AuthenticationSucceeded;
        public event EventHandler AuthenticationFailed;
        public event EventHandler AuthenticationCanceled;

        #region Computed properties

        /// <summary>
        /// Null when the top activity is not a FragmentActivity. StartListening then shows no
        /// dialog but still scans.
        /// </summary>
        private FragmentActivity Activity => Mvx.Resolve<IMvxAndroidCurrentTopActivity>().Activity as FragmentActivity;

        /// <summary>
        /// Follows the dialog while it exists, and falls back to the constructor's views once the
        /// dialog is dismissed and cleared.
        /// </summary>
        private ImageView FingerprintIconImageView =>
            _fingerprintAuthenticationDialogFragment != null
                ? _fingerprintAuthenticationDialogFragment.FingerprintIconImageView
                : _fingerprintIconImageView;

        private TextView StatusTextView =>
            _fingerprintAuthenticationDialogFragment != null
                ? _fingerprintAuthenticationDialogFragment.StatusTextView
                : _statusTextView;

        #endregion

        #region Properties

        public string HintText { get; set; }
        public string SuccessText { get; set; }
        public string ErrorText { get; set; }

        public bool IsFingerprintAuthAvailable =>
            _fingerprintManager.IsHardwareDetected && _fingerprintManager.HasEnrolledFingerprints;

        #endregion

        #region Public methods

        /// <summary>
        /// Returns silently, raising no event, when there is no hardware or no enrolled
        /// fingerprint. IsFingerprintAuthAvailable lets callers check this in advance.
        /// </summary>
        public void StartListening(FingerprintManagerCompat.CryptoObject cryptoObject)
        {
            if (!IsFingerprintAuthAvailable)
            {
                return;
            }

            // Counter example: start gives 1, then stop, then start gives 2. The first scan's late
            // cancel error brings it to 1 and is dropped, and the end of the second scan brings it
            // to 0 and is reported.
            _cancellationSignal = new CancellationSignal();
            _selfCancelled = false;
            _pendingScans++;
            _fingerprintManager.Authenticate(cryptoObject, 0, _cancellationSignal, this, null);

            // The dialog field is cleared on dismissal and never recreated, so a dialog-mode
            // helper shows its dialog only until the first dismissal.
            if (_fingerprintAuthenticationDialogFragment != null && Activity != null)
            {
                _fingerprintAuthenticationDialogFragment.Show(
                    Activity.SupportFragmentManager, FingerprintAuthenticationDialogFragmentTag);
            }

            if (FingerprintIconImageView != null)
            {
                FingerprintIconImageView.SetImageResource(NeutralFingerprintIconResourceId);
            }
        }

        public void StopListening()
        {
            if (_cancellationSignal != null)
            {
                _selfCancelled = true;
                _cancellationSignal.Cancel();
                _cancellationSignal = null;
                DismissAuthenticationDialogIfNecessary();
            }
        }

        #endregion

        #region AuthenticationCallback methods

        /// <summary>
        /// Because the dialog is dismissed first, ShowSuccess writes to the constructor's views, if
        /// any. StopListening then sets _selfCancelled, so any error from that cancel is ignored.
        /// </summary>
        public override void OnAuthenticationSucceeded(FingerprintManagerCompat.AuthenticationResult result)
        {
            _pendingScans--;
            DismissAuthenticationDialogIfNecessary();
            ShowSuccess(SuccessText);
            StopListening();
            
            RaiseAuthenticationSucceeded();
            
        }

        /// <summary>
        /// Errors caused by our own StopListening are ignored, also when they come after a new scan
        /// has started; any other error ends the scan and raises exactly one of Canceled or Failed.
        /// </summary>
        public override void OnAuthenticationError(int errMsgId, ICharSequence errString)
        {
            if (--_pendingScans == 0 && !_selfCancelled)
            {
                DismissAuthenticationDialogIfNecessary();
                ShowError(errString.ToString());
                // StopListening marks the scan as ended, so a later dismissal or error raises
                // nothing more.
                StopListening();

                // Cancel, user-cancel and timeout count as Canceled, and any other error id counts
                // as Failed.
                if (IsCancelationErrorId(errMsgId))
                {
                    RaiseAuthenticationCanceled();
                }
                else
                {
                    RaiseAuthenticationFailed();
                }
            }
        }

        /// <summary>
        /// Hints from the platform are shown like errors and reset after the timeout. The scan
        /// keeps running.
        /// </summary>
        public override void OnAuthenticationHelp(int helpMsgId, ICharSequence helpString)
        {
            ShowError(helpString.ToString());
        }

        /// <summary>
        /// A finger that does not match leaves the scan running. Only ErrorText is shown, and no
        /// event is raised; AuthenticationFailed comes only from OnAuthenticationError.
        /// </summary>
        public override void OnAuthenticationFailed()
        {
            ShowError(ErrorText);
        }

        #endregion

        #region Utility methods

        private bool IsCancelationErrorId(int errorId)
        {
            var cancelationErrorMessageIds = new List<int>
            {
                (int)FingerprintState.ErrorCanceled, 
                (int)FingerprintState.ErrorUserCanceled,
                (int)FingerprintState.ErrorTimeout
            };
            
            return cancelationErrorMessageIds.Contains(errorId);
        }

        private void DismissAuthenticationDialogIfNecessary()
        {
            // Unsubscribing before DismissAllowingStateLoss keeps our own dismissal from reaching
            // OnAuthenticationDialogDismissed. The state-loss variant also works after the
            // activity has saved its state.
            if (_fingerprintAuthenticationDialogFragment != null)
            {
                _fingerprintAuthenticationDialogFragment.Dismissed -= OnAuthenticationDialogDismissed;
                _fingerprintAuthenticationDialogFragment.DismissAllowingStateLoss();
                _fingerprintAuthenticationDialogFragment = null;
            }
        }

        private void ShowSuccess(string successMessage)
        {
            if (FingerprintIconImageView != null)
            {
                FingerprintIconImageView.SetImageResource(SuccessFingerprintIconResourceId);
            }

            if (StatusTextView != null)
            {
                StatusTextView.Text = successMessage;
                StatusTextView.SetTextColor(SuccessTextColor);
                // Cancels a reset queued by an earlier error, so the hint does not replace the
                // success text.
                StatusTextView.RemoveCallbacks(ResetErrorTextRunnable);
            }
        }

        private void ShowError(string error)
        {
            if (FingerprintIconImageView != null)
            {
                FingerprintIconImageView.SetImageResource(ErrorFingerprintIconResourceId);
            }

            if (StatusTextView != null)
            {
                StatusTextView.Text = error;
                StatusTextView.SetTextColor(ErrorTextColor);
                // Only the latest error's reset stays queued, so with several errors in a row the
                // last message stays for a full 1600 ms.
                StatusTextView.RemoveCallbacks(ResetErrorTextRunnable);
                StatusTextView.PostDelayed(ResetErrorTextRunnable, ErrorTimeoutInMillis);
            }
        }
        
        private void ResetErrorTextRunnable()
        {
            if (FingerprintIconImageView != null)
            {
                FingerprintIconImageView.SetImageResource(NeutralFingerprintIconResourceId);
            }

            if (StatusTextView != null)
            {
                StatusTextView.Text = HintText;
                StatusTextView.SetTextColor(NeutralTextColor);
            }
        }

        #endregion

        #region EventHandlers

        /// <summary>
        /// A dismissal that reaches here comes from outside. The scan is cancelled and Canceled is
        /// raised, and the cancel error that follows is ignored through _selfCancelled.
        /// </summary>
        private void OnAuthenticationDialogDismissed(object sender, EventArgs args)
        {
            if (!_selfCancelled)
            {
                StopListening();
                RaiseAuthenticationCanceled();
            }
        }
        
        private void RaiseAuthenticationSucceeded()
        {
            AuthenticationSucceeded?.Invoke(this, EventArgs.Empty);
        }
        
        private void RaiseAuthenticationFailed()
        {
            AuthenticationFailed?.Invoke(this, EventArgs.Empty);
        }
        
        private void RaiseAuthenticationCanceled()
        {
            AuthenticationCanceled?.Invoke(this, EventArgs.Empty);
        }

        #endregion
    }
}
