// Part of the Android stand-in: the context's members for preferences, broadcasts and the
// notification, alarm and notification-manager services.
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
    }
}
