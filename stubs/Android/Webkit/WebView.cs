// Part of the Android stand-in: the web view.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Android.Content;
using Android.StandIn;
using Android.Util;
using Android.Views;

namespace Android.Webkit
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class JavascriptInterfaceAttribute : Attribute { }

    public class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }
    }

    public class WebViewClient : Java.Lang.Object
    {
        // True if the client takes the link; false lets the web view load it.
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;
    }

    public class WebView : View
    {
        const string AssetPrefix = "file:///android_asset/";
        readonly Dictionary<string, Java.Lang.Object> _interfaces = new Dictionary<string, Java.Lang.Object>();
        WebViewClient _client;

        public WebView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public WebSettings Settings { get; } = new WebSettings();

        public string Url { get; private set; }

        // The page's text, a line for each paragraph, heading or list item.
        internal IReadOnlyList<string> Lines { get; private set; } = new string[0];

        internal IReadOnlyList<(string text, string url)> Links { get; private set; } = new (string, string)[0];

        public void SetWebViewClient(WebViewClient client) => _client = client;

        public void AddJavascriptInterface(Java.Lang.Object @object, string name) => _interfaces[name] = @object;

        public void LoadUrl(string url)
        {
            Url = url;
            string html = null;
            if (url.StartsWith(AssetPrefix) && ResourceRegistry.OpenAsset(Uri.UnescapeDataString(url.Substring(AssetPrefix.Length)).Split('#', '?')[0]) is Stream stream)
                using (var reader = new StreamReader(stream))
                    html = reader.ReadToEnd();
            Show(html ?? "<p>Webseite nicht verfügbar</p>");
        }

        // Taps the n-th link (from 1): the client may take it, else the web view follows it.
        internal void TapLink(int n)
        {
            var href = Links[n - 1].url;
            var url = Uri.TryCreate(new Uri(Url), href, out var absolute) ? absolute.AbsoluteUri : href;
            if (_client == null || !_client.ShouldOverrideUrlLoading(this, url))
                LoadUrl(url);
        }

        void Show(string html)
        {
            const RegexOptions options = RegexOptions.Singleline | RegexOptions.IgnoreCase;
            // JavaScript is not run here: a script is either dropped or only has its
            // document.write calls of quoted strings and interface methods turned into text,
            // unlike Android, which executes it.
            html = Regex.Replace(html, "<script[^>]*>(.*?)</script>", m => Settings.JavaScriptEnabled ? Run(m.Groups[1].Value) : "", options);
            html = Regex.Replace(html, "<!--.*?-->|<head[^>]*>.*?</head>|<style[^>]*>.*?</style>", "", options);
            var links = new List<(string, string)>();
            html = Regex.Replace(html, "<a\\s[^>]*href\\s*=\\s*[\"']([^\"']*)[\"'][^>]*>(.*?)</a>", m =>
            {
                var text = Plain(m.Groups[2].Value);
                links.Add((text, WebUtility.HtmlDecode(m.Groups[1].Value)));
                return text;
            }, options);
            html = Regex.Replace(html, "<br\\s*/?>|</?(p|div|h\\d|li|ul|ol|tr|table|body|section)(\\s[^>]*)?>", "\n", options);
            Lines = html.Split('\n').Select(Plain).Where(line => line.Length > 0).ToArray();
            Links = links;
        }

        static string Plain(string html) => Regex.Replace(WebUtility.HtmlDecode(Regex.Replace(html, "<[^>]*>", "")), "\\s+", " ").Trim();

        string Run(string script) => string.Concat(Regex.Matches(script, @"document\.write\(((?:[^()]|\(\))*)\)").Select(m =>
            string.Concat(m.Groups[1].Value.Split('+').Select(part => Value(part.Trim())))));

        string Value(string expression)
        {
            var literal = Regex.Match(expression, "^(['\"])(.*)\\1$");
            if (literal.Success)
                return literal.Groups[2].Value;
            var call = Regex.Match(expression, @"^(\w+)\.(\w+)\(\)$");
            if (!call.Success || !_interfaces.TryGetValue(call.Groups[1].Value, out var target))
                return "";
            var method = target.GetType().GetMethods().FirstOrDefault(m => m.GetParameters().Length == 0
                && m.IsDefined(typeof(JavascriptInterfaceAttribute), true)
                && m.CustomAttributes.Any(a => a.AttributeType.Name == "ExportAttribute" && (a.ConstructorArguments.FirstOrDefault().Value as string ?? m.Name) == call.Groups[2].Value));
            return method?.Invoke(target, null)?.ToString() ?? "";
        }
    }
}
