using System.Threading.Tasks;

namespace QuasaDex.Notifications.Core.PushNotifications
{
    /// <summary>
    /// Interface that encapsulates push notification registration and handling.
    /// </summary>
    public interface INMPushNotificationService
    {
        // Query properties.
        /// <summary>
        /// Returns authorization status for notifications for current app.
        /// </summary>
        NMNotificationAuthorizationStatus AuthorizationStatus { get; }

        /// <summary>
        /// Specifies how the app will handle notifications received while it's running in foreground.
        /// </summary>
        NotificationHandlingType NotificationHandlingWhenAppIsInForeground { get; set; }
        
        /// <summary>
        /// Returns true if device is registered for push notifications.
        /// </summary>
        bool IsRegistered { get; }

        /// <summary>
        /// Returns registered push identifier. If device is not registered, returns null.
        /// </summary>
        string RegisteredPushIdentifier { get; }

        /// <summary>
        /// Starts push registration flow which differs on each platform.
        /// </summary>
        Task Register(bool forceReregisterWithSameToken = false);

        /// <summary>
        /// Unregisters device from receiving push notifications.
        /// </summary>
        Task Unregister();
    }
}
