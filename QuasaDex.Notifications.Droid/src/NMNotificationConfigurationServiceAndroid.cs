/*
 * Holds the Android sound and LED switches on top of the shared configuration; both start as
 * false.
 */
using QuasaDex.Notifications.Core;

namespace QuasaDex.Notifications.Droid
{
    public class NMNotificationConfigurationServiceAndroid : NMNotificationConfigurationService, INMNotificationConfigurationServiceAndroid
    {
        #region Properties
        public bool Ring { get; set; }
        public bool ShowLedLight { get; set; }
        #endregion
    }
}
