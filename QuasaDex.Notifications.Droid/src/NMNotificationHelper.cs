using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Media;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using Newtonsoft.Json;
using QuasaDex.Notifications.Core;
using QuasaDex.Notifications.Core.LocalNotifications;

namespace QuasaDex.Notifications.Droid
{
    /// <summary>
    /// Notification channels and the intents of local notifications. The app declares the receivers
    /// (subclasses of NMShowNotificationBroadcastReceiver and NMSilentNotificationBroadcastReceiver)
    /// and the activity that opens tapped notifications with intent filters for the actions below and
    /// one link `scheme://host/path/...`; a notification's intents carry the link
    /// `scheme://host/path/<guid>`, the notification itself, its type and the tapped action's identifier.
    /// </summary>
    public static class NMNotificationHelper
    {
        #region Constants
        public const string ShowNotificationAction = "Show_Notifications";
        public const string SilentNotificationAction = "SILENT_NOTIFICATION";
        public const string ClickNotificationAction = "CLICK_NOTIFICATION";

        internal const string ActionExtra = "QuasaDex.Notifications.Action";
        const string NotificationExtra = "QuasaDex.Notifications.Notification";
        const string TypeExtra = "QuasaDex.Notifications.Type";
        const string DefaultChannelId = "default";
        const string DefaultChannelName = "Benachrichtigungen";
        #endregion

        static readonly Dictionary<string, (Type type, IntentFilterAttribute filter)> DeclaredComponents = new Dictionary<string, (Type, IntentFilterAttribute)>();

        #region Public methods
        /// <summary>
        /// Creates each category's channel (id ChannelId, name ChannelName, sound SoundName) and deletes
        /// the channels of the category's older versions.
        /// </summary>
        public static void HandleActionCategoryConfigsMigration(Context context, IList<NMNotificationActionCategoryConfig> actionCategoryConfigs)
        {
            var notificationManager = GetNotificationManager(context);
            foreach (var category in actionCategoryConfigs)
            {
                CreateNotificationChannel(context, category);
                // ChannelId is "<base>_v<version>".
                var version = int.Parse(category.ChannelId.Substring(category.BaseChannelId.Length + 2));
                for (var olderVersion = 0; olderVersion < version; olderVersion++)
                    notificationManager.DeleteNotificationChannel(category.GetBaseChannelIdForVersion(olderVersion));
            }
        }

        /// <summary>
        /// For the intent of a tapped notification (action CLICK_NOTIFICATION), publishes its
        /// NMNotificationMessage and returns true; other intents are left alone.
        /// </summary>
        public static bool PublishNotificationMessage(object sender, Intent intent)
        {
            if (intent?.Action != ClickNotificationAction)
                return false;
            var notification = GetNotification(intent);
            if (notification == null)
                return false;
            Mvx.Resolve<IMvxMessenger>().Publish(new NMNotificationMessage(sender, notification.Title, false, GetNotificationType(intent), intent.GetStringExtra(ActionExtra), notification.UserInfo, true));
            return true;
        }
        #endregion

        #region Internal methods
        internal static NotificationManager GetNotificationManager(Context context)
        {
            return (NotificationManager)context.GetSystemService(Context.NotificationService);
        }

        /// <summary>
        /// The channel of the notification's category, created when missing; without a category the
        /// default channel.
        /// </summary>
        internal static string GetChannelId(Context context, NMNotificationActionCategoryConfig category)
        {
            var channelId = category?.ChannelId ?? DefaultChannelId;
            if (GetNotificationManager(context).GetNotificationChannel(channelId) == null)
                CreateNotificationChannel(context, category);
            return channelId;
        }

        internal static int GetRequestCode(NMLocalNotification notification)
        {
            return notification.Guid.GetHashCode();
        }

        /// <summary>
        /// The intent for the notification with the given action, addressed to the app's component
        /// that declares it (left implicit when the app declares none, as for an activity).
        /// </summary>
        internal static Intent CreateNotificationIntent(string action, NMLocalNotification notification, NMNotificationType type = NMNotificationType.Local, string actionIdentifier = null)
        {
            var link = FindDeclaredComponent(ShowNotificationAction).filter;
            var component = FindDeclaredComponent(action).type;
            if (link == null || (component == null && action != ClickNotificationAction))
                throw new InvalidOperationException("The app declares no receiver for " + action);
            var intent = new Intent(action, Android.Net.Uri.Parse(String.Format("{0}://{1}/{2}/{3}", link.DataScheme, link.DataHost, link.DataPath, notification.Guid)));
            intent.ComponentType = component;
            intent.PutExtra(NotificationExtra, JsonConvert.SerializeObject(notification));
            intent.PutExtra(TypeExtra, type.ToString());
            intent.PutExtra(ActionExtra, actionIdentifier);
            return intent;
        }

        internal static NMNotificationType GetNotificationType(Intent intent)
        {
            return Enum.TryParse(intent.GetStringExtra(TypeExtra), out NMNotificationType type) ? type : NMNotificationType.Local;
        }

        internal static NMLocalNotification GetNotification(Intent intent)
        {
            var json = intent.GetStringExtra(NotificationExtra);
            return json == null ? null : JsonConvert.DeserializeObject<NMLocalNotification>(json);
        }
        #endregion

        #region Private methods
        /// <summary>
        /// The category's channel (without a category the default channel), its sound the app's raw
        /// resource SoundName where set, played with the usage SoundUsageType names.
        /// </summary>
        static void CreateNotificationChannel(Context context, NMNotificationActionCategoryConfig category)
        {
            var channel = new NotificationChannel(category?.ChannelId ?? DefaultChannelId, category?.ChannelName ?? DefaultChannelName, NotificationImportance.High);
            if (!String.IsNullOrEmpty(category?.SoundName))
                channel.SetSound(Android.Net.Uri.Parse(String.Format("android.resource://{0}/raw/{1}", context.PackageName, category.SoundName)),
                    new AudioAttributes.Builder().SetUsage(category.SoundUsageType == NMNotificationSoundUsageType.Alarm ? AudioUsageKind.Alarm : AudioUsageKind.Notification).Build());
            GetNotificationManager(context).CreateNotificationChannel(channel);
        }

        /// <summary>
        /// The app's class (activity or receiver) whose intent filter takes the action, looked for in
        /// the application class's assembly first.
        /// </summary>
        static (Type type, IntentFilterAttribute filter) FindDeclaredComponent(string action)
        {
            var appAssembly = Application.Context.GetType().Assembly;
            var key = appAssembly.FullName + "|" + action;
            lock (DeclaredComponents)
            {
                if (DeclaredComponents.TryGetValue(key, out var found))
                    return found;
                var standIn = typeof(IntentFilterAttribute).Assembly.GetName().Name;
                found = AppDomain.CurrentDomain.GetAssemblies()
                    .Where(assembly => assembly.GetReferencedAssemblies().Any(reference => reference.Name == standIn))
                    .OrderBy(assembly => assembly != appAssembly)
                    .SelectMany(assembly => assembly.GetTypes())
                    .Where(type => !type.IsAbstract)
                    .SelectMany(type => type.GetCustomAttributes(typeof(IntentFilterAttribute), false).Cast<IntentFilterAttribute>().Select(filter => (type, filter)))
                    .FirstOrDefault(component => component.filter.Actions.Contains(action));
                if (found.type != null)
                    DeclaredComponents[key] = found;
                return found;
            }
        }
        #endregion
    }
}
