// Part of the Android stand-in: the AndroidX notification builder.
using Android.App;
using Android.Content;

namespace AndroidX.Core.App
{
    public class NotificationCompat
    {
        public const int DefaultSound = 1;
        public const int DefaultLights = 4;

        public class Builder : Java.Lang.Object
        {
            readonly Notification _notification = new Notification();

            public Builder(Context context, string channelId)
            {
                _notification.ChannelId = channelId;
            }

            public Builder SetContentTitle(string title)
            {
                _notification.Title = title;
                return this;
            }

            public Builder SetContentText(string text)
            {
                _notification.Text = text;
                return this;
            }

            public Builder SetContentIntent(PendingIntent intent)
            {
                _notification.ContentIntent = intent;
                return this;
            }

            public Builder SetDefaults(int defaults)
            {
                _notification.Defaults = defaults;
                return this;
            }

            public Builder SetAutoCancel(bool autoCancel)
            {
                _notification.AutoCancel = autoCancel;
                return this;
            }

            public Builder AddAction(int icon, string title, PendingIntent intent)
            {
                _notification.Actions.Add((icon, title, intent));
                return this;
            }

            /// <summary>
            /// Build returns the one notification this builder has been filling, so setter calls
            /// after Build change a notification already built; AndroidX creates a new notification
            /// on each Build call.
            /// </summary>
            public Notification Build() => _notification;
        }
    }
}
