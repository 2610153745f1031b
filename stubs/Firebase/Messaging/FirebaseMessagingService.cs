// Part of the Firebase stand-in: the messaging service that gets the push messages the phone delivers.
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;

namespace Firebase.Messaging
{
    public class FirebaseMessagingService : Service
    {
        public override void OnStartCommand(Intent intent) => OnMessageReceived(new RemoteMessage(intent.Extras));

        public virtual void OnMessageReceived(RemoteMessage message) { }
    }

    public class RemoteMessage : Java.Lang.Object
    {
        const string TitleKey = "gcm.notification.title";
        readonly Bundle _extras;

        internal RemoteMessage(Bundle extras)
        {
            _extras = extras;
        }

        /// <summary>
        /// Only the title key is left out here. Firebase's getData also drops its other reserved
        /// gcm and google keys.
        /// </summary>
        public IDictionary<string, string> Data => _extras.KeySet().Where(key => key != TitleKey).ToDictionary(key => key, key => _extras.GetString(key));

        public Notification GetNotification() => _extras.GetString(TitleKey) is string title ? new Notification { Title = title } : null;

        public class Notification : Java.Lang.Object
        {
            public string Title { get; internal set; }
        }
    }
}
