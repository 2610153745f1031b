// Part of the Android stand-in: notification channels and notifications.
using System.Collections.Generic;
using System.Linq;
using Android.Media;
using Android.StandIn;

namespace Android.App
{
    public enum NotificationImportance
    {
        Default = 3,
        High = 4
    }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
            Name = name;
            Importance = importance;
        }

        public string Id { get; }

        public string Name { get; set; }

        public NotificationImportance Importance { get; set; }

        public Android.Net.Uri Sound { get; private set; }

        public AudioAttributes AudioAttributes { get; private set; }

        public void SetSound(Android.Net.Uri sound, AudioAttributes audioAttributes)
        {
            Sound = sound;
            AudioAttributes = audioAttributes;
        }
    }

    public class Notification : Java.Lang.Object
    {
        public string ChannelId { get; internal set; }

        public string Title { get; internal set; }

        public string Text { get; internal set; }

        public PendingIntent ContentIntent { get; internal set; }

        public int Defaults { get; internal set; }

        public bool AutoCancel { get; internal set; }

        internal List<(int icon, string title, PendingIntent intent)> Actions { get; } = new List<(int, string, PendingIntent)>();
    }

    public sealed class NotificationManager : Java.Lang.Object
    {
        readonly Phone _phone;
        readonly List<NotificationChannel> _channels = new List<NotificationChannel>();
        readonly List<(int id, Notification notification)> _posted = new List<(int, Notification)>();

        internal NotificationManager(Phone phone)
        {
            _phone = phone;
        }

        public IList<NotificationChannel> NotificationChannels => _channels.ToList();

        internal IList<Notification> Posted => _posted.Select(p => p.notification).ToList();

        public bool AreNotificationsEnabled() => _phone.NotificationsEnabled;

        // Creates the channel; an existing channel of that id only gets the new name.
        public void CreateNotificationChannel(NotificationChannel channel)
        {
            var existing = GetNotificationChannel(channel.Id);
            if (existing != null)
                existing.Name = channel.Name;
            else
                _channels.Add(channel);
        }

        public NotificationChannel GetNotificationChannel(string channelId) => _channels.FirstOrDefault(c => c.Id == channelId);

        public void DeleteNotificationChannel(string channelId)
        {
            _channels.RemoveAll(c => c.Id == channelId);
            _posted.RemoveAll(p => p.notification.ChannelId == channelId);
        }

        // Posts (or replaces) the notification; like Android, nothing is shown without its channel or while notifications are off.
        public void Notify(int id, Notification notification)
        {
            if (GetNotificationChannel(notification.ChannelId) == null || !AreNotificationsEnabled())
                return;
            Cancel(id);
            _posted.Add((id, notification));
        }

        public void Cancel(int id) => _posted.RemoveAll(p => p.id == id);

        public void CancelAll() => _posted.Clear();

        internal void Remove(Notification notification) => _posted.RemoveAll(p => p.notification == notification);
    }
}
