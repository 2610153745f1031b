using Android.Content;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using QuasaDex.Notifications.Core;

namespace QuasaDex.Notifications.Droid
{
    /// <summary>
    /// Gets the alarm of a due local notification without a title, or the tap on a notification's
    /// action performed in background, and publishes it as an NMSilentNotificationMessage, showing
    /// nothing. The app declares a subclass with an intent filter for SILENT_NOTIFICATION.
    /// </summary>
    public class NMSilentNotificationBroadcastReceiver : BroadcastReceiver
    {
        #region BroadcastReceiver
        public override void OnReceive(Context context, Intent intent)
        {
            var notification = NMNotificationHelper.GetNotification(intent);
            NMLocalNotificationService.OnDelivered(notification);
            Mvx.Resolve<IMvxMessenger>().Publish(new NMSilentNotificationMessage(this, false, NMNotificationHelper.GetNotificationType(intent), intent.GetStringExtra(NMNotificationHelper.ActionExtra), notification.UserInfo));
        }
        #endregion
    }
}
