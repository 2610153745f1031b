/*
 * Sets up the core at startup and handles local-notification callbacks. Initialize registers the
 * services and the root screen. A tapped reminder opens the screen named in its data, and a silent
 * one schedules that reminder's next alarm.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Views;
using MvvmCross.Platform;
using QuasaDex.Notifications.Core;
using QuasaDex.Notifications.Core.LocalNotifications;

namespace EvraLio.Core
{
    /// <summary>
    /// The app's core: the setup creates and initializes it; it starts with the root screen.
    /// </summary>
    public class App : NMNotificationApp
    {
        #region Life-cycle
        public override void Initialize()
        {
            base.Initialize();

            Mvx.LazyConstructAndRegisterSingleton<IDiaryRepository, DiaryRepository>();
            // The repository is built only when first resolved, while AchievementService is
            // constructed here at once and that instance is registered.
            Mvx.RegisterSingleton(Mvx.IocConstruct<AchievementService>());
            RegisterAppStart<RootViewModel>();
            // Alarms end with the phone: reminders are scheduled anew.
            Mvx.CallbackWhenRegistered<INMLocalNotificationService>(_ => Array.ForEach(RemindersPageViewModel.Reminders, r => r.Schedule()));
        }
        #endregion

        #region Notifications
        // A tapped reminder starts the app anew; its screen follows.
        protected override void OnNotification(string title, bool appWasInForeground, NMNotificationType type, string actionIdentifier, IDictionary<string, string> userInfo, bool isOpenedByTap)
        {
            // The "reminder" value names a type without its namespace, so a value X shows
            // EvraLio.Core.X; the showing is posted to the current synchronization context rather
            // than run inside the callback.
            if (isOpenedByTap && userInfo != null && userInfo.TryGetValue("reminder", out var screen))
                SynchronizationContext.Current.Post(_ => Mvx.Resolve<IMvxViewDispatcher>().ShowViewModel(new MvxViewModelRequest(Type.GetType("EvraLio.Core." + screen))), null);
        }

        protected override void OnSilentNotification(bool appWasInForeground, NMNotificationType type, string actionIdentifier, IDictionary<string, string> userInfo)
        {
            // Here "reminder" holds a reminder's Id, and "at" is parsed as the time its next alarm
            // is scheduled from.
            if (userInfo != null && userInfo.TryGetValue("reminder", out var id))
                Array.Find(RemindersPageViewModel.Reminders, r => r.Id == id).ScheduleNext(DateTime.Parse(userInfo["at"]));
        }
        #endregion
    }
}
