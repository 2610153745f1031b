using Android.App;
using Firebase.Messaging;
using MvvmCross.Platform;
using MvvmCross.Platform.Droid.Platform;
using MvvmCross.Plugins.Messenger;
using QuasaDex.Notifications.Core;
using QuasaDex.Notifications.Core.LocalNotifications;

namespace QuasaDex.Notifications.Droid
{
    /// <summary>
    /// Gets the messages Firebase delivers: one with a title is shown in the channel of the category
    /// its data names under "category" (else the default channel), its tap publishing an
    /// NMNotificationMessage; one without a title is published as an NMSilentNotificationMessage.
    /// </summary>
    [Service(Exported = false)]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class NMFirebaseMessagingService : FirebaseMessagingService
    {
        #region FirebaseMessagingService
        public override void OnMessageReceived(RemoteMessage message)
        {
            var data = message.Data;
            var title = message.GetNotification()?.Title;
            if (title != null)
            {
                data.TryGetValue("category", out var category);
                NMShowNotificationBroadcastReceiver.Show(this, new NMLocalNotification { Title = title, CategoryIdentifier = category, UserInfo = data }, NMNotificationType.Push);
                return;
            }
            var appWasInForeground = Mvx.TryResolve<IMvxAndroidCurrentTopActivity>(out var topActivity) && topActivity.Activity != null;
            Mvx.Resolve<IMvxMessenger>().Publish(new NMSilentNotificationMessage(this, appWasInForeground, NMNotificationType.Push, null, data));
        }
        #endregion
    }
}
