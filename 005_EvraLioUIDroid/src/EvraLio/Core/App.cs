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
            Mvx.RegisterSingleton(Mvx.IocConstruct<AchievementService>());
            RegisterAppStart<RootViewModel>();
            // The phone's alarms end with it; the reminders switched on are scheduled anew.
            Mvx.CallbackWhenRegistered<INMLocalNotificationService>(_ =>
            {
                foreach (var reminder in RemindersPageViewModel.CreateReminders())
                    reminder.Schedule();
            });
        }
        #endregion

        #region Notifications
        /// <summary>
        /// A tapped reminder shows the screen it is for.
        /// </summary>
        protected override void OnNotification(string title, bool appWasInForeground, NMNotificationType type, string actionIdentifier, IDictionary<string, string> userInfo, bool isOpenedByTap)
        {
            if (isOpenedByTap && userInfo != null && userInfo.TryGetValue(ReminderBaseViewItem.ScreenKey, out var screen))
            {
                // The tap starts the app's screens anew; the reminder's screen comes once they are up.
                var request = new MvxViewModelRequest(GetType().Assembly.GetType(screen));
                SynchronizationContext.Current.Post(_ => Mvx.Resolve<IMvxViewDispatcher>().ShowViewModel(request), null);
            }
        }

        protected override void OnSilentNotification(bool appWasInForeground, NMNotificationType type, string actionIdentifier, IDictionary<string, string> userInfo)
        {
            RemindersPageViewModel.OnReminderDue(userInfo);
        }
        #endregion
    }
}
