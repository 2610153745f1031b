// Part of the Android stand-in: a fragment shown as a dialog. Its view goes into the dialog that
// OnCreateDialog makes; the dialog shows while the fragment is started, and closing the dialog
// removes the fragment.
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace AndroidX.Fragment.App
{
    public partial class DialogFragment : Fragment, IDialogInterfaceOnDismissListener, IDialogInterfaceOnCancelListener
    {
        bool _dismissed = true;

        public DialogFragment() { }

        public DialogFragment(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public Dialog Dialog { get; private set; }

        public bool Cancelable { get; set; } = true;

        public virtual void Show(FragmentManager manager, string tag)
        {
            _dismissed = false;
            manager.BeginTransaction().Add(this, tag).Commit();
        }

        public virtual void Dismiss() => DismissInternal();

        public virtual void DismissAllowingStateLoss() => DismissInternal();

        void DismissInternal()
        {
            if (_dismissed)
                return;
            _dismissed = true;
            Dialog?.Dismiss();
            if (Manager != null)
                Manager.BeginTransaction().Remove(this).CommitAllowingStateLoss();
        }

        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(Context);

        public virtual void OnDismiss(IDialogInterface dialog)
        {
            if (Dialog != null)
                DismissInternal();
        }

        public virtual void OnCancel(IDialogInterface dialog) { }

        internal override LayoutInflater GetLayoutInflater()
        {
            Dialog = OnCreateDialog(null);
            return Dialog.Context.LayoutInflater;
        }

        internal override void AfterStep(int newState, bool up)
        {
            if (Dialog == null)
                return;
            if (up && newState == ViewCreated)
            {
                if (View != null)
                    Dialog.SetContentView(View);
                Dialog.SetCancelable(Cancelable);
                Dialog.SetOnCancelListener(this);
                Dialog.SetOnDismissListener(this);
            }
            else if (up && newState == Started)
                Dialog.Show();
            else if (!up && newState == ViewCreated)
                Dialog.Hide();
            else if (!up && newState == Created)
            {
                var dialog = Dialog;
                Dialog = null;
                dialog.Dismiss();
            }
        }
    }
}
