/*
 * Object handed to a WebView so page scripts can call getVersionString() and read the app's
 * current version, taken from the resolved INMAppInfoService.
 */
using System;

using Android.Runtime;
using Android.Webkit;

using MvvmCross.Platform;

using QuasaDex.Misc.Core.App;

using String = Java.Lang.String;

namespace EvraLio.UI.Droid
{
	public class AppVersionJavaScriptInterface : Java.Lang.Object
	{
        public AppVersionJavaScriptInterface()
		{
		}

        /// <summary>
        /// Constructor the Xamarin runtime uses to wrap an existing Java object handle.
        /// </summary>
        public AppVersionJavaScriptInterface(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        [JavascriptInterface]
        [Java.Interop.Export("getVersionString")]
        public String GetVersionString()
        {
            return new String(Mvx.Resolve<INMAppInfoService>().CurrentVersionString);
        }
    }
}
