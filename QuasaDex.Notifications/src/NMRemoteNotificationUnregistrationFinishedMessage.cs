/*
 * Message with no payload, published after the registered push identifier is removed from the
 * backend.
 */
using MvvmCross.Plugins.Messenger;

namespace QuasaDex.Notifications.Core
{
    public class NMRemoteNotificationUnregistrationFinishedMessage : MvxMessage
    {
        #region Interface
        public NMRemoteNotificationUnregistrationFinishedMessage(object sender) : base(sender)
        {
        }
        #endregion
    }
}
