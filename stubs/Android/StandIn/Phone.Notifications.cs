// Part of the Android stand-in: the phone's alarms, broadcasts and notifications.
using System;
using System.Collections.Generic;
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
                lines.Add(string.Format("{0}. {1}{2} [Kanal: {3} ({4}){5}{6}]", lines.Count + 1, notification.Title,
                    string.IsNullOrEmpty(notification.Text) ? "" : " – " + notification.Text, channel?.Name, notification.ChannelId,
                    (notification.Defaults & AndroidX.Core.App.NotificationCompat.DefaultSound) != 0 ? ", Ton" : "",
                    (notification.Defaults & AndroidX.Core.App.NotificationCompat.DefaultLights) != 0 ? ", Licht" : ""));
            }
            if (lines.Count == 0)
                lines.Add("Keine Benachrichtigungen");
            return lines;
        }

        // Taps notification number n (from 1): sends its content intent; false when there is none.
        public bool OpenNotification(int number)
        {
            var posted = _notificationManager.Posted;
            if (number < 1 || number > posted.Count)
                return false;
            var notification = posted[number - 1];
            if (notification.AutoCancel)
                _notificationManager.Remove(notification);
            notification.ContentIntent?.Send();
            return true;
        }
    }
}
