/*
 * Messenger message describing a notification delivered without a title: whether the app was in
 * the foreground, the notification type, an optional action identifier and optional user info. All
 * properties are set once in the constructor; the two optional values default to null.
 */
using System.Collections.Generic;
using MvvmCross.Plugins.Messenger;

namespace QuasaDex.Notifications.Core
{
    public class NMSilentNotificationMessage : MvxMessage
    {
        #region Properties
        public bool AppWasInForeground { get; private set; }
        public NMNotificationType Type { get; private set; }
        public string ActionIdentifier { get; private set; }
        public IDictionary<string, string> UserInfo { get; private set; }
        #endregion

        #region Interface
        public NMSilentNotificationMessage(object sender, bool appWasInForeground, NMNotificationType type, string actionIdentifier = null, IDictionary<string, string> userInfo = null)
        : base(sender)
        {
            this.AppWasInForeground = appWasInForeground;
            this.Type = type;
            this.ActionIdentifier = actionIdentifier;
            this.UserInfo = userInfo;
        }
        #endregion
    }
}
