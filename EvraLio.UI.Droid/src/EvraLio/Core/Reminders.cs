/*
 * The reminders screen and its reminders. Each reminder keeps its switch and its time in user
 * preferences under keys built from its Id. Changing either cancels the pending notification and,
 * if the reminder is on, schedules the next one at NextTime. The one-off and daily kinds compute
 * NextTime differently.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MvvmCross.Platform;
using MvvmCross.Platform.UI;
using QuasaDex.Core.Core;
using QuasaDex.Data.Core.UserPreferences;
using QuasaDex.Notifications.Core.LocalNotifications;

namespace EvraLio.Core
{
    #region Reminders
    public class RemindersViewModel : AbstractDetailViewModel
    {
        public RemindersViewModel()
        {
            EntryCategoryBarViewItems.Add(new EntryCategoryBarViewItem { Title = "Erinnerungen", ImageResource = new ImageResource { ResourceName = "ic_diary_category" }, ColorResource = new MvxColor(0, 0, 0) });
        }

        public override void Start()
        {
            base.Start();
            ShowViewModel<RemindersPageViewModel>();
        }
    }

    public class RemindersPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Built once per page from a fresh Reminders array, one reminder per section.
        /// </summary>
        public IEnumerable<object> Sections { get; } = Reminders.Select(r => new NMListSectionViewItem<ReminderBaseViewItem, TitleTextIconHeaderViewItem>(new[] { r })
            { Header = new TitleTextIconHeaderViewItem { Title = r is ReminderSingleViewItem ? "Einmalig" : "Täglich" } }).ToList();

        // Each is named after the view model of its screen.
        public static ReminderBaseViewItem[] Reminders => new ReminderBaseViewItem[]
        {
            new ReminderRecurringViewItem { Id = nameof(DiaryViewModel), Title = "Tagebuch führen", DefaultTime = DateTime.Today.AddHours(20) },
            new ReminderSingleViewItem { Id = nameof(HeadacheViewModel), Title = "Kopfschmerz eintragen", DefaultTime = DateTime.Today.AddHours(33) }
        };
    }

    /// <summary>
    /// A reminder switched on or off, at its time; both are kept in the user preferences.
    /// </summary>
    public abstract class ReminderBaseViewItem : BaseViewItem
    {
        public string Id { get; set; }
        public string Title { get; set; }
        /// <summary>
        /// Used while no time is stored: 20:00 today for the diary reminder, and AddHours(33) gives
        /// 09:00 the next day for the headache reminder. Both are fixed when Reminders is read.
        /// </summary>
        public DateTime DefaultTime { get; set; }

        /// <summary>
        /// Stored under "reminder." plus Id, for example "reminder.DiaryViewModel", and off when
        /// absent. Setting it reschedules at once.
        /// </summary>
        public bool IsEnabled
        {
            get { return Preferences.GetBool("reminder." + Id, false); }
            set { Preferences.PutBool("reminder." + Id, value); Schedule(); }
        }

        public DateTime Time
        {
            // Written in the "s" sortable format and read back with TryParse. A missing or
            // unparsable value falls back to DefaultTime.
            get { return DateTime.TryParse(Preferences.GetString("reminder.time." + Id), out var time) ? time : DefaultTime; }
            set { Preferences.PutString("reminder.time." + Id, value.ToString("s")); Schedule(); }
        }

        public abstract DateTime? NextTime(DateTime after);

        public void Schedule()
        {
            // The earlier notification for this Id is cancelled before anything new is scheduled,
            // and nothing new is scheduled while the reminder is off.
            Notifications.CancelScheduledLocalNotification("reminder", Id);
            if (IsEnabled)
                ScheduleNext(DateTime.Now);
        }

        // A recurring reminder's silent notification, due with it, schedules the next one.
        public void ScheduleNext(DateTime after)
        {
            var next = NextTime(after);
            if (next == null)
                return;
            var userInfo = new Dictionary<string, string> { ["reminder"] = Id, ["at"] = next.Value.ToString("s") };
            Notifications.ScheduleActionableLocalNotification(next.Value, Title, "REMINDERS", userInfo);
            if (this is ReminderRecurringViewItem)
                Notifications.ScheduleLocalNotification(next.Value, null, userInfo);
        }

        /// <summary>
        /// Resolved from the MvvmCross container on each use, so items created by a static property
        /// need no injected services.
        /// </summary>
        private static INMUserPreferencesService Preferences => Mvx.Resolve<INMUserPreferencesService>();
        private static INMLocalNotificationService Notifications => Mvx.Resolve<INMLocalNotificationService>();
    }

    public class ReminderSingleViewItem : ReminderBaseViewItem
    {
        public DateTime MinimumTime => DateTime.Now;

        /// <summary>
        /// A time not after "after" yields null, so a past one-off reminder schedules nothing.
        /// </summary>
        public override DateTime? NextTime(DateTime after) => Time > after ? Time : (DateTime?)null;
    }

    public class ReminderRecurringViewItem : ReminderBaseViewItem
    {
        public override DateTime? NextTime(DateTime after)
        {
            // Today's date at the stored time of day, moved one day on if it is not after "after".
            // With Time 20:00, after 21:00 gives 20:00 tomorrow and after 19:00 gives 20:00 today.
            var time = after.Date + Time.TimeOfDay;
            return time > after ? time : time.AddDays(1);
        }
    }
    #endregion
}
