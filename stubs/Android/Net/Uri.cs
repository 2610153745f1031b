// Part of the Android stand-in: android.net.Uri.
namespace Android.Net
{
    public partial class Uri : Java.Lang.Object
    {
        readonly string _text;

        protected Uri(string text)
        {
            _text = text;
        }

        public static Uri Parse(string uriString) => new Uri(uriString);

        public override string ToString() => _text;
    }
}
