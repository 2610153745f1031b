// Part of the Android stand-in: an alert built with a title, a message and its buttons.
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
        string _title, _message;

        internal override string Describe() => _title + ": " + _message;

        public class Builder : Java.Lang.Object
        {
            readonly AlertDialog _dialog;

            public Builder(Context context)
            {
                _dialog = new AlertDialog(context, 0);
                _dialog.Buttons.Clear();
            }

            public Builder SetTitle(string title)
            {
                _dialog._title = title;
                return this;
            }

            public Builder SetMessage(string message)
            {
                _dialog._message = message;
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                _dialog.Buttons.Add((Positive, text, () =>
                {
                    handler(_dialog, new DialogClickEventArgs());
                    _dialog.Dismiss();
                }));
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
