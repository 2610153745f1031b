using MvvmCross.Platform;
using MvvmCross.Platform.Plugins;
using QuasaDex.Notifications.Core;
using QuasaDex.Notifications.Core.LocalNotifications;
using QuasaDex.Notifications.Core.PushNotifications;

namespace QuasaDex.Notifications.Droid
{
    /// <summary>
    /// The Android half of the notifications library; PluginLoader has it loaded, and it registers
    /// the library's services. The local and push services need an INMUserPreferencesService from
    /// the app, the push service an INMPushBackendService when it registers.
    /// </summary>
    public class Plugin : IMvxPlugin
    {
        public void Load()
        {
            var configurationService = new NMNotificationConfigurationServiceAndroid();
            Mvx.RegisterSingleton<INMNotificationConfigurationService>(configurationService);
            Mvx.RegisterSingleton<INMNotificationConfigurationServiceAndroid>(configurationService);

            Mvx.LazyConstructAndRegisterSingleton<INMLocalNotificationService, NMLocalNotificationService>();
            Mvx.LazyConstructAndRegisterSingleton<INMPushNotificationService, NMPushNotificationService>();
        }
    }
}
