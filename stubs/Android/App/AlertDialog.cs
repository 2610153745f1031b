// Part of the Android stand-in: a dialog with a title, a message and up to three buttons, and its
// builder.
using System;
using Android.Content;

namespace Android.App
{
    public partial class AlertDialog : Dialog
    {
        protected AlertDialog(Context context) : this(context, 0) { }

        protected AlertDialog(Context context, int themeResId) : base(context, themeResId) { }

        internal string Message { get; private set; }

        public void SetMessage(string message) => Message = message;

        public void SetButton(int whichButton, string text, EventHandler<DialogClickEventArgs> handler)
        {
            Buttons.RemoveAll(b => b.which == whichButton);
            Buttons.Add((whichButton, text, () =>
            {
                handler?.Invoke(this, new DialogClickEventArgs(whichButton));
                Dismiss();
            }));
            Buttons.Sort((a, b) => b.which.CompareTo(a.which));
        }

        internal override string Describe() => Message;

        public class Builder : Java.Lang.Object
        {
            readonly Context _context;
            readonly System.Collections.Generic.List<(int which, string text, EventHandler<DialogClickEventArgs> handler)> _buttons =
                new System.Collections.Generic.List<(int, string, EventHandler<DialogClickEventArgs>)>();
            string _title, _message;
            bool _cancelable = true;

            public Builder(Context context) { _context = context; }

            public Builder SetTitle(string title) { _title = title; return this; }

            public Builder SetMessage(string message) { _message = message; return this; }

            public Builder SetCancelable(bool cancelable) { _cancelable = cancelable; return this; }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(DialogButtonType.Positive, text, handler);

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(DialogButtonType.Negative, text, handler);

            Builder Button(DialogButtonType which, string text, EventHandler<DialogClickEventArgs> handler)
            {
                _buttons.Add(((int)which, text, handler));
                return this;
            }

            public AlertDialog Create()
            {
                var dialog = new AlertDialog(_context);
                dialog.SetTitle(_title);
                dialog.SetMessage(_message);
                dialog.SetCancelable(_cancelable);
                foreach (var (which, text, handler) in _buttons)
                    dialog.SetButton(which, text, handler);
                return dialog;
            }

            public AlertDialog Show()
            {
                var dialog = Create();
                dialog.Show();
                return dialog;
            }
        }
    }
}
