/*
 * Reports permission from the app's notifications-enabled switch and registers by starting
 * Firebase and fetching its messaging token, handing the token or any exception to the base class
 * callbacks.
 */
using System;
using Android.App;
using Firebase;
using Firebase.Messaging;
using MvvmCross.Plugins.Messenger;
using QuasaDex.Data.Core.UserPreferences;
using QuasaDex.Notifications.Core;
using QuasaDex.Notifications.Core.PushNotifications;

namespace QuasaDex.Notifications.Droid
{
    /// <summary>
    /// Push registration on Android: the push identifier is the Firebase messaging token.
    /// </summary>
    public class NMPushNotificationService : AbstractNMPushNotificationService
    {
        #region Interface
        public NMPushNotificationService(INMUserPreferencesService userPreferencesService, IMvxMessenger messenger)
        : base(userPreferencesService, messenger)
        {
        }
        #endregion

        #region AbstractNMPushNotificationService
        /// <summary>
        /// Only granted or denied, following whether the user has the app's notifications switched
        /// on.
        /// </summary>
        public override NMNotificationAuthorizationStatus AuthorizationStatus
        {
            get
            {
                return NMNotificationHelper.GetNotificationManager(Application.Context).AreNotificationsEnabled()
                    ? NMNotificationAuthorizationStatus.GrantedPlatformAuthorization
                    : NMNotificationAuthorizationStatus.DeniedPlatformAuthorization;
            }
        }

        /// <summary>
        /// Fails with FirebaseInitializeException when Firebase cannot start.
        /// </summary>
        protected override async void StartPushRegistrationFlow()
        {
            // Since the method is async void, an escaping exception would not reach any caller;
            // the outer catch turns each failure, from initialization or from the token request,
            // into the failure callback.
            try
            {
                try
                {
                    FirebaseApp.InitializeApp(Application.Context);
                }
                catch (Exception exception)
                {
                    // Wrapping separates an initialization failure from a token failure; the
                    // original error stays as the inner exception.
                    throw new FirebaseInitializeException("Firebase could not be initialized", exception);
                }
                OnPushRegistrationFlowDidSucceedWithPushIdentifier(await FirebaseMessaging.Instance.GetToken());
            }
            catch (Exception exception)
            {
                OnPushRegistrationFlowDidFailWithException(exception);
            }
        }
        #endregion
    }
}
