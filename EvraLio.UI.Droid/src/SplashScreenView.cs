/*
 * Launcher activity that shows the splash layout and, with NoHistory, is not kept on the back
 * stack once left. Its intent filter also opens it for browsable links with the CLICK_NOTIFICATION
 * action and the scheme and host given by the constants.
 */
using Android.App;
using Android.Content;
using Android.OS;
using QuasaDex.Notifications.Droid;
using EvraLio.Core;
using ScreenOrientation = Android.Content.PM.ScreenOrientation;

namespace EvraLio.UI.Droid
{
	[Activity(Theme = "@style/Theme.EvraLio.Splash", MainLauncher = true, NoHistory = true, ScreenOrientation = ScreenOrientation.Portrait)]
	[IntentFilter(
        new[] { IntentFilterAction },
        DataScheme = IntentFilterDataScheme,
        DataHost = IntentFilterDataHost,
        DataPath = IntentFilterDataPath,
        DataPathPattern = IntentFilterDataPathPattern,
        Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable })]
    public class SplashScreenView : NMNotificationSplashScreenActivity
    {
        private const string IntentFilterAction = "CLICK_NOTIFICATION";
        private const string IntentFilterDataScheme = "x-kopfschmerzwissen";
        private const string IntentFilterDataHost = "notification";
        private const string IntentFilterDataPath = "guid";
        // The pattern matches any path starting with /guid/, for example /guid/ followed by an
        // identifier.
        private const string IntentFilterDataPathPattern = "/guid/.*";

        public SplashScreenView() : base(Resource.Layout.SplashView)
        {
        }
    }
}
