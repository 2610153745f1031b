// Part of the Android stand-in: a fragment shown as a dialog.
using Android.App;
using Android.Content;
using Android.Views;

namespace AndroidX.Fragment.App
{
    public partial class DialogFragment : Fragment, IDialogInterfaceOnDismissListener
    {
        FragmentManager _shownIn;
        Dialog _dialog;
        bool _dismissed = true;

        public DialogFragment() { }

        public virtual void Show(FragmentManager manager, string tag)
        {
            _dismissed = false;
            _shownIn = manager;
            manager.BeginTransaction().Add(this, tag).Commit();
        }

        public virtual void Dismiss() => DismissInternal();

        public virtual void DismissAllowingStateLoss() => DismissInternal();

        void DismissInternal()
        {
            if (_dismissed)
                return;
            _dismissed = true;
            _dialog?.Dismiss();
            (Manager ?? _shownIn).BeginTransaction().Remove(this).Commit();
        }

        public virtual void OnDismiss(IDialogInterface dialog)
        {
            if (_dialog != null)
                DismissInternal();
        }

        internal override LayoutInflater GetLayoutInflater()
        {
            // The dialog is always a plain Dialog on the fragment's context; AndroidX builds it
            // through OnCreateDialog, which a subclass can override, and that hook is absent here.
            _dialog = new Dialog(Context);
            return _dialog.Context.LayoutInflater;
        }

        internal override void AfterStep(int newState, bool up)
        {
            if (_dialog == null)
                return;
            if (up && newState == ViewCreated)
            {
                if (View != null)
                    _dialog.SetContentView(View);
                _dialog.SetOnDismissListener(this);
            }
            else if (up && newState == Started)
                _dialog.Show();
            else if (!up && newState == ViewCreated)
                _dialog.Hide();
            else if (!up && newState == Created)
            {
                var dialog = _dialog;
                _dialog = null;
                dialog.Dismiss();
            }
        }
    }
}
