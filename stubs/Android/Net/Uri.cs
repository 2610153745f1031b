// Part of the Android stand-in: an immutable URI reference (scheme://host/path).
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

        System.Uri Parsed => new System.Uri(_text, System.UriKind.RelativeOrAbsolute);

        public string Scheme => Parsed.IsAbsoluteUri ? Parsed.Scheme : null;

        public string Host => Parsed.IsAbsoluteUri ? Parsed.Host : null;

        public string LastPathSegment => _text.TrimEnd('/').Substring(_text.TrimEnd('/').LastIndexOf('/') + 1);

        public override string ToString() => _text;
    }
}
