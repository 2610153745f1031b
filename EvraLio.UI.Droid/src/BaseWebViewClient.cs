using System;

using Android.Content;
using Android.Webkit;

using MvvmCross.Platform;
using MvvmCross.Platform.Droid.Platform;

namespace EvraLio.UI.Droid
{
	/// <summary>
	/// The page the WebView loaded is the anchor host, and every link must share that exact host.
	/// </summary>
	public class BaseWebViewClient : WebViewClient
	{
        private const string MailtoString = "mailto:";

        private string _initialUrl;

		public BaseWebViewClient()
		{
		}

        public override bool ShouldOverrideUrlLoading(global::Android.Webkit.WebView view, string url)
        {
            // The page loaded through LoadUrl does not pass through here, so the anchor is the
            // WebView's page when the first link comes.
            if (_initialUrl == null) 
            {
                _initialUrl = view.Url;
            }

            if (url.StartsWith(MailtoString, StringComparison.Ordinal)) {
                // The address ends where a query such as ?subject= begins; the subject and body
                // come from that query.
                var mailTo = global::Android.Net.MailTo.Parse(url);
                OpenEmailComposer(mailTo.To, mailTo.Subject, mailTo.Body);
                return true;
            }

            // Links to another host, or links that cannot be parsed, are dropped: returning true
            // with no load keeps the current page.
            if (!HasSameDomainAsInitialUrl(url)) 
            {
                return true;
            }

            base.ShouldOverrideUrlLoading(view, url);
            // The client loads the page itself and returns true, which keeps the navigation inside
            // this WebView.
            view.LoadUrl(url);
            return true;
        }

        private void OpenEmailComposer(string email, string subject, string body) 
        {
            var emailComposeIntent = new Intent(Intent.ActionSend);
            emailComposeIntent.SetType("message/rfc822");

            if (email != null) 
            {
                emailComposeIntent.PutExtra(Intent.ExtraEmail, new string[] { email });
            }
            if (subject != null) 
            {
                emailComposeIntent.PutExtra(Intent.ExtraSubject, subject);
            }
            if (body != null) 
            {
                emailComposeIntent.PutExtra(Intent.ExtraText, body);
            }

            // Starting the chooser needs an activity context, so the current top activity is used.
            var topActivityProvider = Mvx.Resolve<IMvxAndroidCurrentTopActivity>();
            topActivityProvider.Activity.StartActivity(Intent.CreateChooser(emailComposeIntent, email));
        }

        private bool HasSameDomainAsInitialUrl(string url) 
        {
            if (_initialUrl == null) 
            {
                // With no anchor no host can match, so the URL is blocked.
                return false;
            }

            try 
            {
                var initialUri = new Uri(_initialUrl);
                var newUri = new Uri(url);

                return initialUri.Host == newUri.Host;
            } 
            catch (UriFormatException) 
            {
                return false;
            }
        }
    }
}
