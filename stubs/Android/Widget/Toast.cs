// Part of the Android stand-in: a toast.
using Android.Content;
using Android.StandIn;

namespace Android.Widget
{
    public enum ToastLength { Short = 0 }

    public class Toast : Java.Lang.Object
    {
        readonly string _text;

        Toast(string text) { _text = text; }

        /// <summary>
        /// The context and duration are ignored here. Android uses the duration to set how long the
        /// toast stays shown.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);

        public void Show() => Phone.Current.ShowToast(_text);
    }
}
