// Part of the Android stand-in: a dialog, a small window over the activity. The phone shows the
// open dialogs on its screen; the last one is what `cancel`, `back` and taps act on.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.StandIn;
using Android.Views;
using Android.Widget;

namespace Android.Content
{
    public interface IDialogInterface
    {
        void Cancel();
        void Dismiss();
    }

    public interface IDialogInterfaceOnDismissListener
    {
        void OnDismiss(IDialogInterface dialog);
    }

    public interface IDialogInterfaceOnCancelListener
    {
        void OnCancel(IDialogInterface dialog);
    }

    public enum DialogButtonType { Positive = -1, Negative = -2, Neutral = -3 }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }

        public int Which { get; }
    }
}

namespace Android.App
{
    public partial class Dialog : Java.Lang.Object, IDialogInterface
    {
        FrameLayout _content;
        bool _created;
        IDialogInterfaceOnDismissListener _dismissListener;
        IDialogInterfaceOnCancelListener _cancelListener;

        public Dialog(Context context) : this(context, 0) { }

        public Dialog(Context context, int themeResId)
        {
            Context = context;
        }

        public Context Context { get; }

        public bool IsShowing { get; private set; }

        internal bool Cancelable { get; private set; } = true;

        internal string TitleText { get; private set; }

        /// <summary>The dialog's window content.</summary>
        internal ViewGroup ContentView => _content ??= new FrameLayout(Context) { Id = Android.Resource.Id.Content };

        /// <summary>The dialog's buttons by label, as the screen shows them.</summary>
        internal readonly List<(int which, string label, Action tap)> Buttons = new List<(int, string, Action)>();

        public event EventHandler DismissEvent;

        public event EventHandler CancelEvent;

        protected virtual void OnCreate(Bundle savedInstanceState) { }

        protected virtual void OnStart() { }

        protected virtual void OnStop() { }

        public virtual void SetTitle(string title) => TitleText = title;

        public virtual void SetContentView(View view)
        {
            ContentView.RemoveAllViews();
            ContentView.AddView(view);
        }

        public virtual void SetContentView(int layoutResID)
        {
            ContentView.RemoveAllViews();
            LayoutInflater.From(Context).Inflate(layoutResID, ContentView, true);
        }

        public View FindViewById(int id) => ContentView.FindViewById(id);

        public T FindViewById<T>(int id) where T : View => ContentView.FindViewById<T>(id);

        public void SetCancelable(bool flag) => Cancelable = flag;

        public void SetOnDismissListener(IDialogInterfaceOnDismissListener listener) => _dismissListener = listener;

        public void SetOnCancelListener(IDialogInterfaceOnCancelListener listener) => _cancelListener = listener;

        public virtual void Show()
        {
            if (IsShowing)
                return;
            if (!_created)
            {
                _created = true;
                OnCreate(null);
            }
            IsShowing = true;
            Phone.Current.ShowDialog(this);
            OnStart();
        }

        public virtual void Hide()
        {
            IsShowing = false;
            Phone.Current.CloseDialog(this);
        }

        public virtual void Dismiss()
        {
            if (!_created)
                return;
            _created = false;
            IsShowing = false;
            Phone.Current.CloseDialog(this);
            OnStop();
            DismissEvent?.Invoke(this, EventArgs.Empty);
            _dismissListener?.OnDismiss(this);
        }

        public virtual void Cancel()
        {
            if (_created)
            {
                CancelEvent?.Invoke(this, EventArgs.Empty);
                _cancelListener?.OnCancel(this);
            }
            Dismiss();
        }

        /// <summary>What the screen shows of the dialog besides its views, e.g. a picker's value.</summary>
        internal virtual string Describe() => null;
    }
}
