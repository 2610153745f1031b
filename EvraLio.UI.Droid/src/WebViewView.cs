/*
 * Portrait activity that shows in-app web content for a WebViewViewModel. OnCreate sets up the
 * toolbar, the status bar spacer and a WebView with BaseWebViewClient, JavaScript and the
 * appVersion script object. SetupBindings then loads each URL the view model publishes and mirrors
 * the view model's title to the action bar. The toolbar's Up button runs the view model's
 * CloseCommand.
 */
using System;

using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Webkit;

using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;

using QuasaDex.Core.Droid;

using MvvmCross.Binding.BindingContext;
using MvvmCross.Platform;
using EvraLio.Core;
using Object = Java.Lang.Object;
using String = Java.Lang.String;
using QuasaDex.Misc.Core.App;
using Android.Runtime;

namespace EvraLio.UI.Droid
{
    [Activity(Theme = "@style/Theme.EvraLio", ScreenOrientation = ScreenOrientation.Portrait)]
    public class WebViewView : NMAppCompatActivity<WebViewViewModel>
    {
        private WebView _webView;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.WebViewView);
            SetSupportActionbar();
            SetStatusbarHeight();
            _webView = FindViewById<WebView>(Resource.Id.WebView);
            // Keeps link navigation within the host of the first loaded page and hands mailto
            // links to an email app.
            _webView.SetWebViewClient(new BaseWebViewClient());
            _webView.SetBackgroundColor(Android.Graphics.Color.Transparent);
            // This software layer is replaced below by a hardware layer on KitKat and later.
            _webView.SetLayerType(LayerType.Software, null);
            _webView.Settings.JavaScriptEnabled = true;
            // Page scripts reach AppVersionJavaScriptInterface as window.appVersion, e.g.
            // appVersion.getVersionString().
            _webView.AddJavascriptInterface(new AppVersionJavaScriptInterface(), "appVersion");
            
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Kitkat) 
            {
                _webView.SetLayerType(LayerType.Hardware, null);
            } else 
            {
                _webView.SetLayerType(LayerType.Software, null);
            }

            SetupBindings();
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Android.Resource.Id.Home)
            {
                // Up closes through the view model rather than by finishing the activity directly.
                ViewModel.CloseCommand.Execute();
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        private void SetSupportActionbar()
        {
            var toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
        }

        private void SetupBindings()
        {
            var bindingSet = this.CreateBindingSet<WebViewView, WebViewViewModel>();

            // The view model's Url reaches this action through the "Object" target; only string
            // values load a page, so null is ignored.
            Action<object> inAppContentUrlAction = (obj) =>
            {
                if (obj is string)
                {
                    _webView.LoadUrl(obj as string);
                }
            };
            bindingSet.Bind(inAppContentUrlAction).For("Object").To(vm => vm.Url);
            bindingSet.Bind(SupportActionBar).For(v => v.Title).To(vm => vm.Title);

            bindingSet.Apply();
        }

        private void SetStatusbarHeight()
        {
            // Looks up the system status bar height by name. A result of 0 means not found, and
            // the spacer view then keeps its layout height.
            int resourceId = Resources.GetIdentifier("status_bar_height", "dimen", "android");
            if (resourceId > 0)
                FindViewById<View>(Resource.Id.statusbarDummy).LayoutParameters.Height = Resources.GetDimensionPixelSize(resourceId);

        }


        
    }
}
