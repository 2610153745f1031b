// Part of the Android stand-in: a dialog with OK and cancel buttons.
using System;
using Android.Content;

namespace Android.App
{
    public partial class AlertDialog : Dialog
    {
        internal const int Positive = -1, Negative = -2;

        protected AlertDialog(Context context, int themeResId) : base(context, themeResId)
        {
            // Unlike Android's AlertDialog, every dialog here gets a cancel button.
            Buttons.Add((Negative, "Abbrechen", Cancel));
        }

        internal void SetPositiveButton(Action action) => Buttons.Insert(0, (Positive, "OK", () =>
        {
            action();
            Dismiss();
        }));

        internal void TapPositiveButton() => Buttons.Find(b => b.which == Positive).tap();
    }
}
