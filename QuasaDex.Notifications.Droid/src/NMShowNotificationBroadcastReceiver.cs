using Android.App;
using Android.Content;
using AndroidX.Core.App;
using MvvmCross.Platform;
using QuasaDex.Notifications.Core;
using QuasaDex.Notifications.Core.LocalNotifications;

namespace QuasaDex.Notifications.Droid
{
    /// <summary>
    /// Gets the alarm of a due local notification and shows it in its category's channel with the
    /// category's actions; a tap (or a tap on an action not performed in background) starts the
    /// app's CLICK_NOTIFICATION activity with the notification's link, a tap on an action performed
    /// in background goes to the SILENT_NOTIFICATION receiver. The app declares a subclass with an
    /// intent filter for Show_Notifications.
    /// </summary>
    public class NMShowNotificationBroadcastReceiver : BroadcastReceiver
    {
        #region BroadcastReceiver
        public override void OnReceive(Context context, Intent intent)
        {
            var notification = NMNotificationHelper.GetNotification(intent);
            NMLocalNotificationService.OnDelivered(notification);
            Show(context, notification, NMNotificationType.Local);
        }
        #endregion

        #region Internal methods
        internal static void Show(Context context, NMLocalNotification notification, NMNotificationType type)
        {
            var configurationService = Mvx.Resolve<INMNotificationConfigurationServiceAndroid>();
            var category = notification.CategoryIdentifier == null ? null : configurationService.FindCategoryConfig(notification.CategoryIdentifier);
            var requestCode = NMNotificationHelper.GetRequestCode(notification);

            var builder = new NotificationCompat.Builder(context, NMNotificationHelper.GetChannelId(context, category))
                .SetContentTitle(notification.Title)
                .SetContentText(notification.Text)
                .SetAutoCancel(true)
                .SetContentIntent(CreateTapIntent(context, requestCode, notification, type, null))
                .SetDefaults((configurationService.Ring ? NotificationCompat.DefaultSound : 0) | (configurationService.ShowLedLight ? NotificationCompat.DefaultLights : 0));
            for (var i = 0; i < (category?.Actions?.Count ?? 0); i++)
                builder.AddAction(category.Actions[i].AndroidIconResourceId, category.Actions[i].Title, CreateTapIntent(context, requestCode + i + 1, notification, type, category.Actions[i]));
            NMNotificationHelper.GetNotificationManager(context).Notify(requestCode, builder.Build());
        }
        #endregion

        #region Private methods
        static PendingIntent CreateTapIntent(Context context, int requestCode, NMLocalNotification notification, NMNotificationType type, NMNotificationActionConfig action)
        {
            var flags = PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable;
            if (action != null && action.IsPerformedInBackground)
                return PendingIntent.GetBroadcast(context, requestCode, NMNotificationHelper.CreateNotificationIntent(NMNotificationHelper.SilentNotificationAction, notification, type, action.Identifier), flags);
            var intent = NMNotificationHelper.CreateNotificationIntent(NMNotificationHelper.ClickNotificationAction, notification, type, action?.Identifier);
            return PendingIntent.GetActivity(context, requestCode, intent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop), flags);
        }
        #endregion
    }
}
