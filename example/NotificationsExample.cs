/*
 * A console walk-through of the notification library. StartHost resets the MvvmCross registry,
 * registers the context and the services the library resolves, sets the Android configuration
 * callback and loads the notifications plugin. Run then goes through categories and channels,
 * schedules and cancels local notifications, taps actions, registers for push through
 * ExamplePushBackend and receives push messages, printing each result. NotificationsExampleApp
 * logs the callbacks it gets. The receivers and the activity declare the library's actions under
 * one data scheme and path pattern.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.StandIn;
using MvvmCross.Platform;
using MvvmCross.Platform.Plugins;
using MvvmCross.Plugins.Messenger;
using QuasaDex.Data.Core.UserPreferences;
using QuasaDex.Data.Droid.UserPreferences;
using QuasaDex.Notifications.Core;
using QuasaDex.Notifications.Core.LocalNotifications;
using QuasaDex.Notifications.Core.PushNotifications;
using QuasaDex.Notifications.Droid;

namespace Example
{
    public static class NotificationsExample
    {
        public static async Task Run()
        {
            var phone = new Phone();
            // Must come before any Mvx.Resolve below, since those resolve what StartHost
            // registers.
            var app = StartHost(new ExamplePushBackend());
            // Set only after StartHost; callbacks before this line go to the empty default logger.
            app.Log = line => Console.WriteLine("  App: " + line);

            Console.WriteLine("Kategorien und Aktionen:");
            var configuration = Mvx.Resolve<INMNotificationConfigurationService>();
            var category = configuration.FindCategoryConfig("ERINNERUNG");
            Console.WriteLine("  ERINNERUNG -> Kanal " + category.ChannelId + " (" + category.ChannelName + ")");
            Console.WriteLine("  Aktion SPAETER -> " + configuration.FindActionConfig("SPAETER")?.Title);
            // Lists the channels the phone actually holds after the migration run in StartHost.
            Console.WriteLine("  Kanäle des Telefons: " + string.Join(", ", NotificationManager.NotificationChannels.Select(c => c.Id + " (" + c.Name + ")")));
            // Prints true when the migration removed the version 0 channel that StartHost created.
            Console.WriteLine("  alter Kanal ERINNERUNGEN_v0 entfernt: " + (NotificationManager.GetNotificationChannel("ERINNERUNGEN_v0") == null));

            Console.WriteLine("Lokale Benachrichtigungen (Uhr des Telefons " + phone.Now.ToString("HH:mm") + "):");
            var local = Mvx.Resolve<INMLocalNotificationService>();
            // Due in 30 minutes with category and user info; lookups and cancelling below match on
            // the user info key and value.
            local.ScheduleLocalNotification(new NMLocalNotification
            {
                DateTime = phone.Now.AddMinutes(30), Title = "Kopfschmerztagebuch", Text = "Wie geht es deinem Kopf heute?",
                CategoryIdentifier = "ERINNERUNG", UserInfo = new Dictionary<string, string> { ["erinnerung"] = "abend" }
            });
            local.ScheduleActionableLocalNotification(phone.Now.AddMinutes(45), "Wasser trinken", "ERINNERUNG", new Dictionary<string, string> { ["erinnerung"] = "wasser" });
            // Has no title, so the loop below prints it as "(still)".
            local.ScheduleLocalNotification(phone.Now.AddMinutes(40), null, new Dictionary<string, string> { ["abgleich"] = "tagebuch" });
            foreach (var notification in local.ScheduledNotifications)
                Console.WriteLine("  geplant: " + notification.DateTime.ToString("HH:mm") + " " + (notification.Title ?? "(still)") + " " + string.Join(", ", notification.UserInfo.Select(p => p.Key + "=" + p.Value)));
            Console.WriteLine("  erinnerung=abend geplant: " + local.ExistsNotificationWithUserInfo("erinnerung", "abend"));
            // Cancels by user info key and value, so only the wasser entry goes.
            local.CancelScheduledLocalNotification("erinnerung", "wasser");
            Console.WriteLine("  erinnerung=wasser abgesagt, noch geplant: " + local.ExistsNotificationWithUserInfo("erinnerung", "wasser"));

            Console.WriteLine("Uhr +60 Minuten:");
            // Sixty minutes passes the 30- and 40-minute entries; the 45-minute one was cancelled
            // above.
            phone.AdvanceClock(TimeSpan.FromMinutes(60));
            Console.WriteLine("  noch geplant: " + local.ScheduledNotifications.Count);
            foreach (var line in phone.DescribeNotifications())
                Console.WriteLine("  " + line);

            // The strings are the titles configured in GetActionCategories; SPAETER is set to run
            // in the background, EINTRAGEN is not.
            foreach (var action in new[] { "Später erinnern", "Eintragen" })
            {
                Console.WriteLine("Aktion „" + action + "“ antippen:");
                phone.OpenNotification(1, action);
                // RunUntilIdle follows every tap and push, before the next step prints.
                phone.RunUntilIdle();
            }

            Console.WriteLine("Benachrichtigung 1 antippen:");
            phone.OpenNotification(1);
            phone.RunUntilIdle();
            Console.WriteLine("  offen: " + string.Join("; ", phone.DescribeNotifications()));

            Console.WriteLine("Push-Registrierung:");
            var push = Mvx.Resolve<INMPushNotificationService>();
            var messenger = Mvx.Resolve<IMvxMessenger>();
            // The messenger holds subscriptions by weak reference by default, so the tokens must
            // stay referenced for the handlers to keep firing.
            var tokens = new[]
            {
                messenger.Subscribe<NMRemoteNotificationRegistrationFinishedMessage>(m => Console.WriteLine("  Nachricht: Registrierung fertig (" + m.RegisteredPushIdentifier + ")")),
                messenger.Subscribe<NMRemoteNotificationUnregistrationFinishedMessage>(m => Console.WriteLine("  Nachricht: Abmeldung fertig"))
            };
            // Awaited one after the other, so the state printed after each call is the state once
            // that call has finished.
            await push.Register();
            Console.WriteLine("  registriert: " + push.IsRegistered + ", Kennung " + push.RegisteredPushIdentifier);
            await push.Unregister();
            // After unregistering, the identifier may be null, which is printed as keine.
            Console.WriteLine("  registriert: " + push.IsRegistered + ", Kennung " + (push.RegisteredPushIdentifier ?? "keine"));

            Console.WriteLine("Push-Nachrichten empfangen (mit Titel, still):");
            // The first push has a title and category ERINNERUNG; the second has only user info
            // and no title.
            phone.Push("Neuer Artikel", new Dictionary<string, string> { ["category"] = "ERINNERUNG", ["artikel"] = "42" });
            phone.Push(null, new Dictionary<string, string> { ["abgleich"] = "push" });
            phone.RunUntilIdle();
            Console.WriteLine("  " + string.Join("; ", phone.DescribeNotifications()));
            Console.WriteLine("Push-Benachrichtigung 1 antippen:");
            phone.OpenNotification(1);
            phone.RunUntilIdle();
            // The app and the subscriptions live as long as the example does.
            GC.KeepAlive(tokens);
            GC.KeepAlive(app);
        }

        /// <summary>
        /// Mvx.Reset clears earlier registrations, so the host can be started again from scratch.
        /// </summary>
        public static NotificationsExampleApp StartHost(INMPushBackendService backend)
        {
            Mvx.Reset();
            // Set before anything can create NMUserPreferencesService, whose constructor reads
            // Application.Context; the lazy registration defers that creation until the first
            // resolve.
            Application.Context = new NotificationsExampleApplication();
            Mvx.RegisterSingleton<IMvxMessenger>(new MvxMessengerHub());
            Mvx.RegisterSingleton<IMvxPluginManager>(new MvxPluginManager());
            Mvx.LazyConstructAndRegisterSingleton<INMUserPreferencesService, NMUserPreferencesService>();
            // Registered under INMPushBackendService, the parameter's static type.
            Mvx.RegisterSingleton(backend);
            var app = new NotificationsExampleApp();
            app.Initialize();

            // An earlier app version left the channel of version 0 behind.
            NotificationManager.CreateNotificationChannel(new NotificationChannel("ERINNERUNGEN_v0", "Erinnerungen (alt)", NotificationImportance.Default));
            // Runs when the Android configuration service is registered, or at once if it already
            // is.
            Mvx.CallbackWhenRegistered<INMNotificationConfigurationServiceAndroid>(service =>
            {
                service.Ring = true;
                service.ShowLedLight = true;
                service.ActionCategories = GetActionCategories();
            });
            QuasaDex.Notifications.PluginLoader.Instance.EnsureLoaded();
            // Gets its own fresh list from GetActionCategories, and runs after the version 0
            // channel was created, so Run can check that channel's removal.
            NMNotificationHelper.HandleActionCategoryConfigsMigration(Application.Context, GetActionCategories());
            return app;
        }

        /// <summary>
        /// Builds a new list on every call, so the callback and the migration never share objects.
        /// </summary>
        public static IList<NMNotificationActionCategoryConfig> GetActionCategories()
        {
            return new List<NMNotificationActionCategoryConfig>
            {
                new NMNotificationActionCategoryConfig("ERINNERUNGEN", 1)
                {
                    // Notifications of category ERINNERUNG are matched to this config through
                    // these identifiers.
                    Identifiers = new List<string> { "ERINNERUNG" },
                    ChannelName = "Erinnerungen",
                    SoundName = "glocke",
                    SoundUsageType = NMNotificationSoundUsageType.Alarm,
                    Actions = new List<NMNotificationActionConfig>
                    {
                        new NMNotificationActionConfig { Identifier = "SPAETER", Title = "Später erinnern", IsPerformedInBackground = true },
                        new NMNotificationActionConfig { Identifier = "EINTRAGEN", Title = "Eintragen" }
                    }
                }
            };
        }

        /// <summary>
        /// Resolved from the current Application.Context on each use, so it sees the context
        /// StartHost set.
        /// </summary>
        static NotificationManager NotificationManager => (NotificationManager)Application.Context.GetSystemService(Context.NotificationService);
    }

    // The example's app: its callbacks write what reached them.
    public class NotificationsExampleApp : NMNotificationApp
    {
        /// <summary>
        /// Defaults to a no-op, so callbacks before Run assigns Log do nothing instead of throwing.
        /// </summary>
        public Action<string> Log { get; set; } = line => { };

        protected override void OnNotification(string title, bool appWasInForeground, NMNotificationType type, string actionIdentifier, IDictionary<string, string> userInfo, bool isOpenedByTap)
        {
            Log("OnNotification " + type + " „" + title + "“ angetippt=" + isOpenedByTap + " " + Describe(actionIdentifier, userInfo));
        }

        protected override void OnSilentNotification(bool appWasInForeground, NMNotificationType type, string actionIdentifier, IDictionary<string, string> userInfo)
        {
            Log("OnSilentNotification " + type + " " + Describe(actionIdentifier, userInfo));
        }

        /// <summary>
        /// The action prefix appears only when an action was chosen; null user info prints as an
        /// empty list.
        /// </summary>
        static string Describe(string actionIdentifier, IDictionary<string, string> userInfo) => (actionIdentifier == null ? "" : "Aktion " + actionIdentifier + ": ")
            + string.Join(", ", (userInfo ?? new Dictionary<string, string>()).Select(p => p.Key + "=" + p.Value));
    }

    /// <summary>
    /// Both calls only print a line and complete at once.
    /// </summary>
    public class ExamplePushBackend : INMPushBackendService
    {
        public Task RegisterPushIdentifier(string pushIdentifier)
        {
            Console.WriteLine("  Backend: Kennung registriert");
            return Task.CompletedTask;
        }

        public Task UnregisterPushIdentifier(string pushIdentifier)
        {
            Console.WriteLine("  Backend: Kennung abgemeldet");
            return Task.CompletedTask;
        }
    }

    // The example's declared components, as an app declares them: its application class, the two
    // receivers and the activity that opens tapped notifications.
    public class NotificationsExampleApplication : Application
    {
    }

    /// <summary>
    /// Not exported; it matches the library's show action on data of scheme x-beispiel, host
    /// notification and a path under /guid/.
    /// </summary>
    [BroadcastReceiver(Exported = false)]
    [IntentFilter(new[] { NMNotificationHelper.ShowNotificationAction }, DataScheme = "x-beispiel", DataHost = "notification", DataPath = "guid", DataPathPattern = "/guid/.*")]
    public class ExampleShowNotificationReceiver : NMShowNotificationBroadcastReceiver
    {
    }

    /// <summary>
    /// Same data filter as the show receiver, for the library's silent action.
    /// </summary>
    [BroadcastReceiver(Exported = false)]
    [IntentFilter(new[] { NMNotificationHelper.SilentNotificationAction }, DataScheme = "x-beispiel", DataHost = "notification", DataPath = "guid", DataPathPattern = "/guid/.*")]
    public class ExampleSilentNotificationReceiver : NMSilentNotificationBroadcastReceiver
    {
    }

    /// <summary>
    /// NoHistory keeps this activity off the back stack; the filter matches the library's click
    /// action on the same data.
    /// </summary>
    [Activity(NoHistory = true)]
    [IntentFilter(new[] { NMNotificationHelper.ClickNotificationAction }, DataScheme = "x-beispiel", DataHost = "notification", DataPath = "guid", DataPathPattern = "/guid/.*",
        Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable })]
    public class ExampleNotificationActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Console.WriteLine("  Telefon: " + GetType().Name + " geöffnet");
            // Hands the tap intent to the library, then Finish closes the activity at once; it
            // sets no content view.
            NMNotificationHelper.PublishNotificationMessage(this, Intent);
            Finish();
        }
    }
}
