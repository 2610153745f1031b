using Android.App;
using Android.Content;
using AndroidX.Core.App;
using MvvmCross.Platform;

namespace QuasaDex.Notifications.Droid
{
    /// <summary>
    /// Gets the alarm of a due local notification and shows it in its category's channel; a tap
    /// starts the app's CLICK_NOTIFICATION activity with the notification's link. The app declares
    /// a subclass with an intent filter for Show_Notifications.
    /// </summary>
    public class NMShowNotificationBroadcastReceiver : BroadcastReceiver
    {
        #region BroadcastReceiver
        public override void OnReceive(Context context, Intent intent)
        {
            var notification = NMNotificationHelper.GetNotification(intent);
            NMLocalNotificationService.OnDelivered(notification);

            var configurationService = Mvx.Resolve<INMNotificationConfigurationServiceAndroid>();
            var category = notification.CategoryIdentifier == null ? null : configurationService.FindCategoryConfig(notification.CategoryIdentifier);
            var requestCode = NMNotificationHelper.GetRequestCode(notification);
            var tapIntent = NMNotificationHelper.CreateNotificationIntent(NMNotificationHelper.ClickNotificationAction, notification);
            tapIntent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop);

            var builder = new NotificationCompat.Builder(context, NMNotificationHelper.GetChannelId(context, category))
                .SetContentTitle(notification.Title)
                .SetContentText(notification.Text)
                .SetAutoCancel(true)
                .SetContentIntent(PendingIntent.GetActivity(context, requestCode, tapIntent, PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable))
                .SetDefaults((configurationService.Ring ? NotificationCompat.DefaultSound : 0) | (configurationService.ShowLedLight ? NotificationCompat.DefaultLights : 0));
            NMNotificationHelper.GetNotificationManager(context).Notify(requestCode, builder.Build());
        }
        #endregion
    }
}
