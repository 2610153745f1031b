using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace QuasaDex.Notifications.Core.LocalNotifications
{
	/// <summary>
	/// Schedules, queries and cancels local notifications.
	/// </summary>
	public interface INMLocalNotificationService
	{
		bool LocalNotificationsEnabled { get; }
		/// <summary>
		/// Settable list of currently scheduled notifications.
		/// </summary>
		IList <NMLocalNotification> ScheduledNotifications { get; set; }

        /// <summary>
        /// Result reports whether local notifications were registered.
        /// </summary>
        Task<bool> RegisterForLocalNotifications();
        
		// Returns generated Guid for notification. You can use Guid to identify notification in message and to cancel it.
		Guid ScheduleActionableLocalNotification (DateTime dateTime, string title, string categoryIdentifier = null, IDictionary<string, string> userInfo = null);

        // Returns generated Guid for notification. You can use Guid to identify notification in message and to cancel it.
        Guid ScheduleLocalNotification (DateTime dateTime, string title, IDictionary<string, string> userInfo = null);

        // Returns scheduled Guid for notification. You can use Guid to identify notification in message and to cancel it.
        Guid ScheduleLocalNotification(NMLocalNotification localNotification);

        /// <summary>
        /// Cancels the one notification with the given Guid.
        /// </summary>
        void CancelScheduledLocalNotification (Guid guid);
        /// <summary>
        /// Cancels each notification in the given Guid list.
        /// </summary>
        void CancelScheduledLocalNotifications (IList <Guid> guids);
        // If userInfo key is specified all userInfo values are removed. If only one userInfo should be deleleted, specify key and value.
        void CancelScheduledLocalNotification (string key, string value = null);
        /// <summary>
        /// Removes every scheduled notification.
        /// </summary>
        void CancelAllScheduledLocalNotifications();
        /// <summary>
        /// With no value, matches any notification that has the key.
        /// </summary>
        bool ExistsNotificationWithUserInfo (string key, string value = null);
        /// <summary>
        /// Clears already delivered notifications, not scheduled ones.
        /// </summary>
        void RemoveNotificationsFromNotificationCenter ();
	}
}
