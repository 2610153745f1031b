/*
 * Messenger message for a notification that has a title. It extends the silent notification
 * message with Title and IsOpenedByTap and passes all other fields to the base constructor.
 * IsOpenedByTap defaults to false when omitted.
 */
using System.Collections.Generic;

namespace QuasaDex.Notifications.Core
{
    public class NMNotificationMessage : NMSilentNotificationMessage
    {
        #region Properties
        public string Title { get; private set; }
        public bool IsOpenedByTap { get; private set; }
        #endregion

        #region Interface
        public NMNotificationMessage(object sender, string title, bool appWasInForeground, NMNotificationType type, string actionIdentifier = null, IDictionary<string, string> userInfo = null, bool isOpenedByTap = false)
        : base(sender, appWasInForeground, type, actionIdentifier, userInfo)
        {
            this.Title = title;
            this.IsOpenedByTap = isOpenedByTap;
        }
        #endregion
    }
}
