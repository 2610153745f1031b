// Part of the Android stand-in: the context's preferences, broadcasts and system services.
using System.IO;

namespace Android.Content
{
    public abstract partial class Context
    {
        public const string AlarmService = "alarm";
        public const string NotificationService = "notification";

        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
        {
            return new SharedPreferences(Path.Combine(Phone.DataFolder, "shared_prefs", name + ".xml"));
        }

        // Delivers the broadcast to the receiver class the intent names, on the main thread.
        public virtual void SendBroadcast(Intent intent)
        {
            Phone.SendBroadcast(this, intent);
        }
    }
}
