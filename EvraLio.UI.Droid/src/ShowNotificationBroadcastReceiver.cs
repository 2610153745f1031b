/*
 * Declares a non-exported broadcast receiver whose handling comes from its base class. It listens
 * for the "Show_Notifications" action on URIs with the scheme and host below and paths starting
 * with /guid/.
 */
using Android.App;
using Android.Content;
using QuasaDex.Notifications.Core;
using QuasaDex.Notifications.Droid;

namespace EvraLio.UI.Droid
{
    /// <summary>
    /// Exported = false keeps intents from other apps from reaching this receiver.
    /// </summary>
    [BroadcastReceiver(Exported = false)]
    [IntentFilter
    (
        new[]
        {
            IntentFilterAction
        },
        DataScheme = IntentFilterDataScheme,
        DataHost = IntentFilterDataHost,
        DataPath = IntentFilterDataPath,
        DataPathPattern = IntentFilterDataPathPattern
    )]
    public class ShowNotificationBroadcastReceiver : NMShowNotificationBroadcastReceiver
    {
        #region Private const

        // These values must be const because attribute arguments need compile-time constants.
        private const string IntentFilterAction = "Show_Notifications";
        private const string IntentFilterDataScheme = "x-kopfschmerzwissen";
        private const string IntentFilterDataHost = "notification";
        private const string IntentFilterDataPath = "guid";
        private const string IntentFilterDataPathPattern = "/guid/.*";

        #endregion
    }
}
