/*
 * Declares a non-exported broadcast receiver whose handling comes from its base class. It listens
 * for the "SILENT_NOTIFICATION" action on the same scheme, host and /guid/ path pattern as the
 * show-notification receiver.
 */
using Android.App;
using Android.Content;
using QuasaDex.Notifications.Core;
using QuasaDex.Notifications.Droid;

namespace EvraLio.UI.Droid
{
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
    public class SilentNotificationBroadcastReceiver : NMSilentNotificationBroadcastReceiver
    {
        #region Private const

        // Only the action differs from the show-notification receiver, so the two receivers are
        // told apart by action alone.
        private const string IntentFilterAction = "SILENT_NOTIFICATION";
        private const string IntentFilterDataScheme = "x-kopfschmerzwissen";
        private const string IntentFilterDataHost = "notification";
        private const string IntentFilterDataPath = "guid";
        private const string IntentFilterDataPathPattern = "/guid/.*";

        #endregion
    }
}
