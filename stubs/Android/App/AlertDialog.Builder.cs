// Part of the Android stand-in: an alert built with a message and one button.
using System;
using Android.Content;

namespace Android.Content
{
    public class DialogClickEventArgs : EventArgs { }
}

namespace Android.App
{
    public partial class AlertDialog
    {
        string _message;

        internal override string Describe() => _message;

        public class Builder : Java.Lang.Object
        {
            readonly AlertDialog _dialog;

            public Builder(Context context) { _dialog = new AlertDialog(context, 0); }

            public Builder SetMessage(string message)
            {
                _dialog._message = message;
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                _dialog.Buttons.Clear();
                // A null handler throws here when the button is tapped; Android allows null and
                // then only dismisses.
                _dialog.Buttons.Add((Positive, text, () => { handler(_dialog, new DialogClickEventArgs()); _dialog.Dismiss(); }));
                return this;
            }

            public AlertDialog Show()
            {
                _dialog.Show();
                return _dialog;
            }
        }
    }
}
