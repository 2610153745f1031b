// Part of the Android stand-in: a dialog.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.StandIn;
using Android.Views;
using Android.Widget;

namespace Android.Content
{
    public interface IDialogInterface { }

    public interface IDialogInterfaceOnDismissListener
    {
        void OnDismiss(IDialogInterface dialog);
    }
}

namespace Android.App
{
    public partial class Dialog : Java.Lang.Object, IDialogInterface
    {
        FrameLayout _content;
        bool _open;
        IDialogInterfaceOnDismissListener _dismissListener;

        public Dialog(Context context) : this(context, 0) { }

        /// <summary>
        /// The theme argument is ignored here; Android wraps the context in one with that theme for
        /// the dialog.
        /// </summary>
        public Dialog(Context context, int themeResId)
        {
            Context = context;
        }

        public Context Context { get; }

        internal ViewGroup ContentView => _content ??= new FrameLayout(Context);

        internal readonly List<(int which, string label, Action tap)> Buttons = new List<(int, string, Action)>();

        internal void SetContentView(View view)
        {
            ContentView.RemoveAllViews();
            ContentView.AddView(view);
        }

        internal void SetOnDismissListener(IDialogInterfaceOnDismissListener listener) => _dismissListener = listener;

        public virtual void Show()
        {
            _open = true;
            Phone.Current.ShowDialog(this);
        }

        internal void Hide() => Phone.Current.CloseDialog(this);

        public virtual void Dismiss()
        {
            if (!_open)
                return;
            _open = false;
            Phone.Current.CloseDialog(this);
            _dismissListener?.OnDismiss(this);
        }

        public virtual void Cancel() => Dismiss();

        // What the screen shows of the dialog besides its views, e.g. a picker's value.
        internal virtual string Describe() => null;
    }
}
