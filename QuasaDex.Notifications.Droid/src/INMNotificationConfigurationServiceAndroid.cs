/*
 * Adds Android's sound and LED light switches to the shared notification configuration.
 */
using QuasaDex.Notifications.Core;

namespace QuasaDex.Notifications.Droid
{
    public interface INMNotificationConfigurationServiceAndroid : INMNotificationConfigurationService
    {
        bool Ring { get; set; }
        bool ShowLedLight { get; set; }
    }
}
