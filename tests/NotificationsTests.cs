/*
 * Covers the notifications plugin on the phone. The notification configuration maps categories and
 * actions, and one channel is created. Local notifications are scheduled and delivered by
 * advancing the phone's clock. Push registration runs through Firebase against a TestBackend. The
 * example app's callbacks are logged as strings in order. xUnit builds a new instance for each
 * test, so every test gets its own phone, backend, app and callback list. Static flags on
 * FirebaseApp and FirebaseMessaging are changed only inside try/finally and restored for later
 * tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.StandIn;
using Example;
using Firebase;
using Firebase.Messaging;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using QuasaDex.Notifications.Core;
using QuasaDex.Notifications.Core.LocalNotifications;
using QuasaDex.Notifications.Core.PushNotifications;
using QuasaDex.Notifications.Droid;
using Xunit;

namespace Tests
{
    [Collection("Phone")]
    public class NotificationsTests
    {
        readonly Phone _phone = new Phone();
        readonly TestBackend _backend = new TestBackend();
        /// <summary>
        /// Set in the constructor from the host started with _backend, so registrations reach the
        /// test's backend.
        /// </summary>
        readonly NotificationsExampleApp _app;
        readonly List<string> _callbacks = new List<string>();

        public NotificationsTests()
        {
            _app = NotificationsExample.StartHost(_backend);
            // Every callback the example app reports is appended here, in the order the callbacks
            // happen.
            _app.Log = _callbacks.Add;
        }

        static NotificationManager NotificationManager => (NotificationManager)Application.Context.GetSystemService(Context.NotificationService);

        [Fact]
        public void CategoriesActionsAndChannels()
        {
            var configuration = Mvx.Resolve<INMNotificationConfigurationService>();
            // Category and action ids are looked up in the configuration; unknown ids return null
            // rather than throwing.
            Assert.Equal("ERINNERUNGEN_v1", configuration.FindCategoryConfig("ERINNERUNG").ChannelId);
            Assert.Equal("Später erinnern", configuration.FindActionConfig("SPAETER").Title);
            Assert.Null(configuration.FindCategoryConfig("UNBEKANNT"));
            Assert.Null(configuration.FindActionConfig("UNBEKANNT"));
            // Exactly one channel exists, carrying the configured name, sound and alarm usage.
            Assert.Equal(new[] { "ERINNERUNGEN_v1 Erinnerungen android.resource://de.app/raw/glocke Alarm" }, NotificationManager.NotificationChannels.Select(c => c.Id + " " + c.Name + " " + c.Sound + " " + c.AudioAttributes.Usage));
        }

        [Fact]
        public void LocalNotificationsScheduledListedFoundDeliveredAndCancelled()
        {
            var local = Mvx.Resolve<INMLocalNotificationService>();
            var evening = local.ScheduleActionableLocalNotification(_phone.Now.AddMinutes(30), "Kopfschmerztagebuch", "ERINNERUNG", new Dictionary<string, string> { ["erinnerung"] = "abend" });
            var water = local.ScheduleLocalNotification(_phone.Now.AddMinutes(20), "Wasser trinken", new Dictionary<string, string> { ["erinnerung"] = "wasser" });
            // Listed in scheduling order, not due time: the evening notice is due at +30 minutes
            // but comes before the water notice due at +20.
            Assert.Equal(new[] { evening, water }, local.ScheduledNotifications.Select(n => n.Guid));
            Assert.True(local.ExistsNotificationWithUserInfo("erinnerung", "abend"));
            local.CancelScheduledLocalNotification(water);

            // At +25 minutes nothing is shown, because the water notice was cancelled and the
            // evening one is not yet due.
            _phone.AdvanceClock(TimeSpan.FromMinutes(25));
            Assert.Equal(new[] { "Keine Benachrichtigungen" }, _phone.DescribeNotifications());
            Assert.Single(local.ScheduledNotifications);
            _phone.AdvanceClock(TimeSpan.FromMinutes(10));
            // At +35 minutes the evening notice is shown with its channel, sound, light and both
            // actions.
            Assert.Equal(new[] { "1. Kopfschmerztagebuch [Kanal: Erinnerungen (ERINNERUNGEN_v1), Klang android.resource://de.app/raw/glocke (Alarm), Ton, Licht] Aktionen: Später erinnern, Eintragen" }, _phone.DescribeNotifications());
            Assert.Empty(local.ScheduledNotifications);
            // A delivered notification leaves the scheduled list, so a lookup by key alone finds
            // nothing.
            Assert.False(local.ExistsNotificationWithUserInfo("erinnerung"));
            local.RemoveNotificationsFromNotificationCenter();
            Assert.Equal(new[] { "Keine Benachrichtigungen" }, _phone.DescribeNotifications());
        }

        [Fact]
        public async Task PushRegistrationThroughFirebase()
        {
            var push = Mvx.Resolve<INMPushNotificationService>();
            var messages = new List<string>();
            var messenger = Mvx.Resolve<IMvxMessenger>();
            // The subscription tokens are kept alive until the end, because the messenger drops a
            // subscription once its token is collected.
            var registered = messenger.Subscribe<NMRemoteNotificationRegistrationFinishedMessage>(m => messages.Add("registriert " + m.RegisteredPushIdentifier));
            var unregistered = messenger.Subscribe<NMRemoteNotificationUnregistrationFinishedMessage>(m => messages.Add("abgemeldet"));

            await push.Register();
            var token = await FirebaseMessaging.Instance.GetToken();
            Assert.True(push.IsRegistered);
            Assert.Equal(token, push.RegisteredPushIdentifier);
            Assert.Equal(new[] { token }, _backend.Registered);
            // A second Register with an unchanged token must not call the backend again, so Calls
            // stays 1.
            await push.Register();
            Assert.Equal(1, _backend.Calls);
            await push.Unregister();
            Assert.False(push.IsRegistered);
            Assert.Empty(_backend.Registered);
            // The finished messages arrive once each, registration before unregistration.
            Assert.Equal(new[] { "registriert " + token, "abgemeldet" }, messages);
            GC.KeepAlive(registered);
            GC.KeepAlive(unregistered);
        }

        [Fact]
        public async Task FirebaseThatCannotStartFailsTheRegistration()
        {
            // While Play Services are unavailable, Firebase cannot start.
            FirebaseApp.PlayServicesAvailable = false;
            try
            {
                var push = Mvx.Resolve<INMPushNotificationService>();
                // The failure surfaces from Register, and nothing is registered.
                await Assert.ThrowsAsync<FirebaseInitializeException>(() => push.Register());
                Assert.False(push.IsRegistered);
                Assert.Empty(_backend.Registered);
            }
            finally
            {
                FirebaseApp.PlayServicesAvailable = true;
            }
        }

        [Fact]
        public void MessagesReachTheAppsCallbacks()
        {
            var local = Mvx.Resolve<INMLocalNotificationService>();
            // A notification with a null title is silent. It is due at +1 minute, and the titled
            // one at +2.
            local.ScheduleLocalNotification(_phone.Now.AddMinutes(1), null, new Dictionary<string, string> { ["abgleich"] = "ja" });
            local.ScheduleActionableLocalNotification(_phone.Now.AddMinutes(2), "Kopfschmerztagebuch", "ERINNERUNG", new Dictionary<string, string> { ["erinnerung"] = "abend" });
            _phone.AdvanceClock(TimeSpan.FromMinutes(3));
            // After three minutes only the silent one has reached a callback; the titled one waits
            // to be tapped.
            Assert.Equal(new[] { "OnSilentNotification Local abgleich=ja" }, _callbacks);

            Assert.True(_phone.OpenNotification(1));
            _phone.RunUntilIdle();
            // Opening the titled notification reports it as tapped with its user info, and removes
            // it from the phone.
            Assert.Equal("OnNotification Local „Kopfschmerztagebuch“ angetippt=True erinnerung=abend", _callbacks.Skip(1).Single());
            Assert.Equal(new[] { "Keine Benachrichtigungen" }, _phone.DescribeNotifications());
        }

        [Fact]
        public void ActionsReachTheCallbacks()
        {
            Mvx.Resolve<INMLocalNotificationService>().ScheduleActionableLocalNotification(_phone.Now.AddMinutes(1), "Kopfschmerztagebuch", "ERINNERUNG", new Dictionary<string, string> { ["erinnerung"] = "abend" });
            _phone.AdvanceClock(TimeSpan.FromMinutes(2));
            // The "Später erinnern" action reaches only the silent callback and leaves the
            // notification in place, so it can be opened again with "Eintragen".
            Assert.True(_phone.OpenNotification(1, "Später erinnern"));
            _phone.RunUntilIdle();
            Assert.True(_phone.OpenNotification(1, "Eintragen"));
            _phone.RunUntilIdle();
            Assert.Equal(new[] { "OnSilentNotification Local Aktion SPAETER: erinnerung=abend", "OnNotification Local „Kopfschmerztagebuch“ angetippt=True Aktion EINTRAGEN: erinnerung=abend" }, _callbacks);
        }

        [Fact]
        public void PushMessagesReceived()
        {
            _phone.Push("Neuer Artikel", new Dictionary<string, string> { ["artikel"] = "42" });
            _phone.Push(null, new Dictionary<string, string> { ["abgleich"] = "push" });
            _phone.RunUntilIdle();
            // Only the titled push is shown, on the default channel; the null-title push goes
            // straight to the silent callback.
            Assert.Equal(new[] { "1. Neuer Artikel [Kanal: Benachrichtigungen (default), Ton, Licht]" }, _phone.DescribeNotifications());
            Assert.True(_phone.OpenNotification(1));
            _phone.RunUntilIdle();
            Assert.Equal(new[] { "OnSilentNotification Push abgleich=push", "OnNotification Push „Neuer Artikel“ angetippt=True artikel=42" }, _callbacks);
        }

        [Fact]
        public void PluginLoaderRegistersTheAndroidServices()
        {
            // Loading the plugin registers the Android implementations.
            QuasaDex.Notifications.PluginLoader.Instance.EnsureLoaded();
            Assert.IsType<NMLocalNotificationService>(Mvx.Resolve<INMLocalNotificationService>());
            Assert.IsType<NMPushNotificationService>(Mvx.Resolve<INMPushNotificationService>());
            var configuration = Mvx.Resolve<INMNotificationConfigurationServiceAndroid>();
            // One object serves both configuration interfaces.
            Assert.Same(configuration, Mvx.Resolve<INMNotificationConfigurationService>());
        }

        [Fact]
        public async Task IsRegisteredIsFalseAfterATokenChangeUntilTheNewTokenIsRegistered()
        {
            var push = Mvx.Resolve<INMPushNotificationService>();
            await push.Register();
            var oldToken = push.RegisteredPushIdentifier;
            // Deleting the Firebase token makes the next Register fetch a new token.
            await FirebaseMessaging.Instance.DeleteToken();
            _backend.Fail = true;
            // The backend failure is passed on by Register. IsRegistered turns false, but the old
            // identifier is kept.
            await Assert.ThrowsAsync<InvalidOperationException>(() => push.Register());
            Assert.False(push.IsRegistered);
            Assert.Equal(oldToken, push.RegisteredPushIdentifier);

            _backend.Fail = false;
            await push.Register();
            Assert.True(push.IsRegistered);
            Assert.NotEqual(oldToken, push.RegisteredPushIdentifier);
            // The old token was never unregistered, so the backend now holds both tokens.
            Assert.Equal(new[] { oldToken, push.RegisteredPushIdentifier }, _backend.Registered);
        }

        [Fact]
        public async Task ConcurrentRegistrationsShareOneFlow()
        {
            // Firebase calls wait on this task, so both Register calls start before any network
            // work finishes.
            var network = new TaskCompletionSource();
            FirebaseMessaging.Network = network.Task;
            try
            {
                var push = Mvx.Resolve<INMPushNotificationService>();
                var registrations = Task.WhenAll(push.Register(), push.Register());
                network.SetResult();
                await registrations.WaitAsync(TimeSpan.FromSeconds(10));
                // Both calls end with only the one identifier at the backend.
                Assert.Equal(new[] { push.RegisteredPushIdentifier }, _backend.Registered.Distinct());
                Assert.True(push.IsRegistered);
            }
            finally
            {
                // Restores the static default so other tests are not held up.
                FirebaseMessaging.Network = Task.CompletedTask;
            }
        }

        /// <summary>
        /// Records the identifiers the push service registers. It can be told to fail, and it
        /// counts every attempt.
        /// </summary>
        class TestBackend : INMPushBackendService
        {
            public List<string> Registered { get; } = new List<string>();
            public int Calls { get; private set; }
            public bool Fail { get; set; }

            public Task RegisterPushIdentifier(string pushIdentifier)
            {
                // Counted before the Fail check, so failed attempts count too.
                Calls++;
                if (Fail)
                    throw new InvalidOperationException("Backend nicht erreichbar");
                Registered.Add(pushIdentifier);
                return Task.CompletedTask;
            }

            public Task UnregisterPushIdentifier(string pushIdentifier)
            {
                // List.Remove drops only the first match and does nothing if the identifier is
                // absent.
                Registered.Remove(pushIdentifier);
                return Task.CompletedTask;
            }
        }
    }
}
