/*
 * Application base class that, after base initialization, resolves the MvvmCross messenger and
 * subscribes to notification and silent-notification messages. Each notification message is
 * forwarded to both OnNotification overloads, the obsolete five-argument one first and then the
 * one carrying IsOpenedByTap, so a subclass that overrides either one still receives it. Silent
 * messages go to OnSilentNotification. All three hooks are empty by default, and subclasses
 * override the ones they need.
 */
using System.Collections.Generic;
using QuasaDex.Core.Core;
using MvvmCross.Plugins.Messenger;
using MvvmCross.Platform;
using System;

namespace QuasaDex.Notifications.Core
{
	public abstract class NMNotificationApp : NMApp
	{
		#region Subscription tokens
		IMvxMessenger _messenger;
		/// <summary>
		/// The tokens are kept in fields because MvvmCross messenger subscriptions are weak by
		/// default; if a token is dropped, its subscription can be collected and stop delivering.
		/// </summary>
		MvxSubscriptionToken _localNotificationMessageToken;
        MvxSubscriptionToken _localSilentNotificationMessageToken;
        #endregion

        #region Life-cycle
        public override void Initialize()
        {
            base.Initialize();

            _messenger = Mvx.Resolve<IMvxMessenger>();

            // Subscribe, unlike SubscribeOnMainThread, runs handlers on the publishing thread, so
            // overrides can run off the UI thread.
            _localNotificationMessageToken = _messenger.Subscribe<NMNotificationMessage>(OnNotificationMessage);
            _localSilentNotificationMessageToken = _messenger.Subscribe<NMSilentNotificationMessage>(OnSilentNotificationMessage);
        }
        #endregion

        #region From messenger
        void OnNotificationMessage(NMNotificationMessage message)
        {
            //For backward compatability
#pragma warning disable CS0618
            OnNotification(message.Title, message.AppWasInForeground, message.Type, message.ActionIdentifier, message.UserInfo);
#pragma warning restore CS0618
            
            // Runs after the obsolete overload for the same message, so a subclass overriding both
            // handles each notification twice.
            OnNotification(message.Title, message.AppWasInForeground, message.Type, message.ActionIdentifier, message.UserInfo, message.IsOpenedByTap);
        }

        void OnSilentNotificationMessage(NMSilentNotificationMessage message)
        {
            OnSilentNotification(message.AppWasInForeground, message.Type, message.ActionIdentifier, message.UserInfo);
        }
        #endregion

        #region Overridable methods

        [Obsolete("This method is deprecated, please use OnNotification(string title, bool appWasInForeground, NMNotificationType type, string actionIdentifier, IDictionary<string, string> userInfo, bool isOpenedByTap) instead.")]
        protected virtual void OnNotification(string title, bool appWasInForeground, NMNotificationType type, string actionIdentifier, IDictionary<string, string> userInfo)
        {

        }

        protected virtual void OnNotification(string title, bool appWasInForeground, NMNotificationType type, string actionIdentifier, IDictionary<string, string> userInfo, bool isOpenedByTap)
        {
            
        }

        /// <summary>
        /// Receives no title, because silent messages carry none.
        /// </summary>
        protected virtual void OnSilentNotification(bool appWasInForeground, NMNotificationType type, string actionIdentifier, IDictionary<string, string> userInfo)
        {
            
        }
        #endregion
	}
}
