// Part of the Android stand-in: the phone's alarms, broadcasts and notifications.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;

namespace Android.StandIn
{
    public partial class Phone
    {
        NotificationManager _notificationManager;

        public bool NotificationsEnabled { get; set; } = true;

        partial void OnCreatedNotifications()
        {
            _notificationManager = new NotificationManager(this);
            var alarmManager = new AlarmManager(this);
            AddSystemService(Context.NotificationService, () => _notificationManager);
            AddSystemService(Context.AlarmService, () => alarmManager);
        }

        internal void SendBroadcast(Context context, Intent intent)
        {
            if (intent.ComponentType == null)
                throw new NotSupportedException("The phone delivers broadcasts only to the receiver class an intent names");
            var receiver = (BroadcastReceiver)Activator.CreateInstance(intent.ComponentType);
            Post(() => receiver.OnReceive(context.ApplicationContext ?? context, intent));
        }

        // One line for each open notification, numbered as `open <n>` takes them.
        public IList<string> DescribeNotifications()
        {
            var lines = new List<string>();
            foreach (var notification in _notificationManager.Posted)
            {
                var channel = _notificationManager.GetNotificationChannel(notification.ChannelId);
                lines.Add(string.Format("{0}. {1}{2} [Kanal: {3} ({4}){5}{6}{7}]{8}", lines.Count + 1, notification.Title,
                    string.IsNullOrEmpty(notification.Text) ? "" : " – " + notification.Text, channel?.Name, notification.ChannelId,
                    channel?.Sound == null ? "" : ", Klang " + channel.Sound + " (" + channel.AudioAttributes?.Usage + ")",
                    (notification.Defaults & AndroidX.Core.App.NotificationCompat.DefaultSound) != 0 ? ", Ton" : "",
                    (notification.Defaults & AndroidX.Core.App.NotificationCompat.DefaultLights) != 0 ? ", Licht" : "",
                    notification.Actions.Count == 0 ? "" : " Aktionen: " + string.Join(", ", notification.Actions.Select(a => a.title))));
            }
            if (lines.Count == 0)
                lines.Add("Keine Benachrichtigungen");
            return lines;
        }

        // Taps notification number n (from 1), or its action of that title: sends its intent; false when there is none.
        public bool OpenNotification(int number, string action = null)
        {
            var posted = _notificationManager.Posted;
            if (number < 1 || number > posted.Count)
                return false;
            var notification = posted[number - 1];
            if (action != null)
            {
                var tapped = notification.Actions.FirstOrDefault(a => a.title == action).intent;
                tapped?.Send();
                return tapped != null;
            }
            if (notification.AutoCancel)
                _notificationManager.Remove(notification);
            notification.ContentIntent?.Send();
            return true;
        }

        // Delivers a push message as Google Play services do: to the service the app declares for Firebase's messages.
        public void Push(string title, IDictionary<string, string> data)
        {
            const string MessagingEvent = "com.google.firebase.MESSAGING_EVENT";
            var intent = new Intent(MessagingEvent);
            foreach (var pair in data)
                intent.Extras.PutString(pair.Key, pair.Value);
            if (!string.IsNullOrEmpty(title))
                intent.Extras.PutString("gcm.notification.title", title);
            var standIn = typeof(Phone).Assembly.GetName().Name;
            // The message always goes to this service, even when it has a title. On Android, a
            // message with a notification part goes to the system tray while the app is in the
            // background.
            var service = AppDomain.CurrentDomain.GetAssemblies().Where(a => a.GetReferencedAssemblies().Any(r => r.Name == standIn)).SelectMany(a => a.GetTypes())
                .FirstOrDefault(t => t.IsDefined(typeof(ServiceAttribute), false) && t.GetCustomAttributes<IntentFilterAttribute>(false).Any(f => f.Actions.Contains(MessagingEvent)))
                ?? throw new InvalidOperationException("Kein Dienst für Push-Nachrichten");
            Post(() => ((Service)Create(service)).OnStartCommand(intent));
        }
    }
}
