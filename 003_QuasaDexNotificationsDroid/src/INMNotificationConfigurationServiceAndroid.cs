using QuasaDex.Notifications.Core;

namespace QuasaDex.Notifications.Droid
{
    /// <summary>
    /// Category configuration plus how shown notifications alert on Android.
    /// </summary>
    public interface INMNotificationConfigurationServiceAndroid : INMNotificationConfigurationService
    {
        /// <summary>
        /// Shown notifications play the default sound.
        /// </summary>
        bool Ring { get; set; }
        /// <summary>
        /// Shown notifications flash the LED.
        /// </summary>
        bool ShowLedLight { get; set; }
    }
}
