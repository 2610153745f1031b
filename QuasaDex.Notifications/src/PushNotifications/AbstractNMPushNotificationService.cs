/*
 * Platform-neutral push registration. Register gets an identifier from the platform flow, stores
 * it in user preferences, and calls the backend only when it differs from the last registered one
 * or re-registration is forced; it then publishes a finished message. GetPushIdentifier shares one
 * TaskCompletionSource among concurrent callers, so one platform flow runs at a time. The subclass
 * starts that flow in StartPushRegistrationFlow and must end it with one call to the success or
 * failure callback, which completes the shared task and clears it for the next flow. Unregister
 * removes the backend registration and clears the stored identifier.
 */
using System;
using System.Threading.Tasks;
using QuasaDex.Data.Core.UserPreferences;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;

namespace QuasaDex.Notifications.Core.PushNotifications
{
    public abstract class AbstractNMPushNotificationService : INMPushNotificationService
    {
        // Keys.
        const string PushIdentifierKey = "PushIdentifierKey";
        /// <summary>
        /// PushIdentifierKey stores the latest identifier from the platform; this key stores the
        /// one the backend last accepted.
        /// </summary>
        const string RegisteredPushIdentifierKey = "RegisteredPushIdentifierKey";

        // Fields.
        protected readonly INMUserPreferencesService _userPreferencesService;
        protected readonly IMvxMessenger _messenger;

        /// <summary>
        /// Non-null only while a platform flow is in progress, and guarded by
        /// _registrationFlowLock.
        /// </summary>
        TaskCompletionSource<string> _registrationFlowTaskCompletionSource;
        readonly object _registrationFlowLock = new object();

        // Constructor.
        protected AbstractNMPushNotificationService(INMUserPreferencesService userPreferencesService, IMvxMessenger messenger)
        {
            _userPreferencesService = userPreferencesService;
            _messenger = messenger;
        }

        // Private members.
        INMPushBackendService PushBackendService { get { return Mvx.Resolve<INMPushBackendService>(); } }

        string PushIdentifier
        {
            get { return _userPreferencesService.GetString(PushIdentifierKey); }
            set { _userPreferencesService.PutString(PushIdentifierKey, value); }
        }

        // Properties.
        public string RegisteredPushIdentifier
        {
            get { return _userPreferencesService.GetString(RegisteredPushIdentifierKey); }
            set { _userPreferencesService.PutString(RegisteredPushIdentifierKey, value); }
        }

        public bool IsRegistered
        {
            // Example: after the platform token changes from A to B, PushIdentifier is B and
            // RegisteredPushIdentifier is still A, so this is false until Register sends B.
            get { return RegisteredPushIdentifier != null && PushIdentifier == RegisteredPushIdentifier; }
        }

        public abstract NMNotificationAuthorizationStatus AuthorizationStatus { get; }

        public NotificationHandlingType NotificationHandlingWhenAppIsInForeground { get; set; }

        // Methods.
        public async Task Register(bool forceReregisterWithSameToken = false)
        {
            // Stored before the check below, so IsRegistered compares the new platform identifier
            // with the last registered one.
            PushIdentifier = await GetPushIdentifier();

            if (!IsRegistered || forceReregisterWithSameToken)
            {
                await PushBackendService.RegisterPushIdentifier(PushIdentifier);
                // Saved only after the backend call completes; if that call throws, the old value
                // stays and the next Register tries again.
                RegisteredPushIdentifier = PushIdentifier;

                _messenger.Publish(new NMRemoteNotificationRegistrationFinishedMessage(this, PushIdentifier));
            }
        }

        public async Task Unregister()
        {
            if (RegisteredPushIdentifier != null)
            {
                // The identifier the backend holds goes, even when the platform's has changed since;
                // a backend failure keeps the stored identifier.
                await PushBackendService.UnregisterPushIdentifier(RegisteredPushIdentifier);
                RegisteredPushIdentifier = null;

                _messenger.Publish(new NMRemoteNotificationUnregistrationFinishedMessage(this));
            }
        }

        Task<string> GetPushIdentifier()
        {
            lock (_registrationFlowLock)
            {
                if (_registrationFlowTaskCompletionSource == null)
                {
                    _registrationFlowTaskCompletionSource = new TaskCompletionSource<string>();
                    // Queued to the thread pool, so the flow starts only after the request is set
                    // up, and callers arriving before it ends receive this same task.
                    Task.Run(() => StartPushRegistrationFlow());
                }

                return _registrationFlowTaskCompletionSource.Task;
            }
        }

        /// <summary>
        /// True from the first identifier request until a success or failure callback ends the
        /// flow.
        /// </summary>
        protected bool IsRegistrationFlowStarted { get { return _registrationFlowTaskCompletionSource != null; } }

        protected void OnPushRegistrationFlowDidSucceedWithPushIdentifier(string pushIdentifier)
        {
            lock (_registrationFlowLock)
            {
                _registrationFlowTaskCompletionSource.SetResult(pushIdentifier);
                // Cleared so the next GetPushIdentifier starts a fresh flow instead of returning
                // the already completed task.
                _registrationFlowTaskCompletionSource = null;
            }
        }

        protected void OnPushRegistrationFlowDidFailWithException(Exception exception)
        {
            lock (_registrationFlowLock)
            {
                _registrationFlowTaskCompletionSource.SetException(exception);
                // Cleared for the same reason as on success; awaiting callers receive the
                // exception.
                _registrationFlowTaskCompletionSource = null;
            }
        }

        protected abstract void StartPushRegistrationFlow();
    }
}
