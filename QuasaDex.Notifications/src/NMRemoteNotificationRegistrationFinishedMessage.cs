/*
 * Message published after a push identifier has been registered with the backend, carrying that
 * identifier for subscribers, as Register does.
 */
using MvvmCross.Plugins.Messenger;

namespace QuasaDex.Notifications.Core
{
    public class NMRemoteNotificationRegistrationFinishedMessage : MvxMessage
    {
        #region Interface
        public NMRemoteNotificationRegistrationFinishedMessage(object sender, string registeredPushIdentifier) : base(sender)
        {
            this.RegisteredPushIdentifier = registeredPushIdentifier;
        }
        #endregion

        #region Properties
        public string RegisteredPushIdentifier { get; private set; }
        #endregion
    }
}
