using System;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;

namespace QuasaDex.Security.Droid.Fingerprint
{
    /// <summary>
    /// The dialog NMFingerprintUiHelper shows while a scan runs: a fingerprint icon, a status text
    /// and a cancel button. Dismissed is raised whenever the dialog goes away.
    /// </summary>
    public class NMFingerprintAuthenticationDialogFragment : DialogFragment
    {
        public event EventHandler Dismissed;

        #region Properties

        /// <summary>
        /// Null until the dialog's view has been created.
        /// </summary>
        public ImageView FingerprintIconImageView { get; private set; }

        public TextView StatusTextView { get; private set; }

        #endregion

        #region Lifecycle

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.nm_fingerprint_dialog, container, false);
            FingerprintIconImageView = view.FindViewById<ImageView>(Resource.Id.nm_fingerprint_icon);
            StatusTextView = view.FindViewById<TextView>(Resource.Id.nm_fingerprint_status);
            view.FindViewById<Button>(Resource.Id.nm_fingerprint_cancel_button).Click += (sender, args) => Dismiss();
            return view;
        }

        public override void OnDismiss(IDialogInterface dialog)
        {
            base.OnDismiss(dialog);
            Dismissed?.Invoke(this, EventArgs.Empty);
        }

        #endregion
    }
}
