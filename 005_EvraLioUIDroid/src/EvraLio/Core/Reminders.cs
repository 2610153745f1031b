using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using MvvmCross.Platform;
using MvvmCross.Platform.UI;
using QuasaDex.Core.Core;
using QuasaDex.Data.Core.UserPreferences;
using QuasaDex.Notifications.Core.LocalNotifications;

namespace EvraLio.Core
{
    #region RemindersViewModel
    /// <summary>
    /// The reminders screen: one page with the reminders.
    /// </summary>
    public class RemindersViewModel : AbstractDetailViewModel
    {
        public RemindersViewModel()
        {
            Title = "Erinnerungen";
            EntryCategoryBarViewItems.Add(new EntryCategoryBarViewItem { Title = Title, ImageResource = new ImageResource { ResourceName = "reminders" }, ColorResource = new MvxColor(0, 0, 0) });
        }

        public override void Start()
        {
            base.Start();
            ShowViewModel<RemindersPageViewModel>();
        }
    }

    /// <summary>
    /// The reminders under their headers; each one switched on is scheduled as a local notification.
    /// </summary>
    public class RemindersPageViewModel : BaseViewModel
    {
        public IList<NMListSectionViewItem<ReminderBaseViewItem, TitleTextIconHeaderViewItem>> Sections { get; } = new[]
        {
            new NMListSectionViewItem<ReminderBaseViewItem, TitleTextIconHeaderViewItem>(CreateReminders().OfType<ReminderRecurringViewItem>())
                { Header = new TitleTextIconHeaderViewItem { Title = "Täglich", Text = "Jeden Tag zur gewählten Uhrzeit" } },
            new NMListSectionViewItem<ReminderBaseViewItem, TitleTextIconHeaderViewItem>(CreateReminders().OfType<ReminderSingleViewItem>())
                { Header = new TitleTextIconHeaderViewItem { Title = "Einmalig", Text = "Einmal zum gewählten Zeitpunkt" } }
        };

        public static IList<ReminderBaseViewItem> CreateReminders() => new ReminderBaseViewItem[]
        {
            new ReminderRecurringViewItem("diary", "Tagebuch führen", typeof(DiaryViewModel), DateTime.Today.AddHours(20)),
            new ReminderSingleViewItem("headache", "Kopfschmerz eintragen", typeof(HeadacheViewModel), DateTime.Today.AddDays(1).AddHours(9))
        };

        /// <summary>
        /// A recurring reminder's silent notification comes with its shown one: the next is scheduled.
        /// </summary>
        public static void OnReminderDue(IDictionary<string, string> userInfo)
        {
            if (userInfo != null && userInfo.TryGetValue(ReminderBaseViewItem.Key, out var id) && userInfo.TryGetValue(ReminderBaseViewItem.AtKey, out var at))
                CreateReminders().Single(r => r.Id == id).ScheduleNext(DateTime.Parse(at, CultureInfo.InvariantCulture));
        }
    }
    #endregion

    #region Reminder view items
    /// <summary>
    /// A reminder for a screen, switched on or off, at a time; both are kept in the user preferences.
    /// </summary>
    public abstract class ReminderBaseViewItem : BaseViewItem
    {
        public const string Key = "reminder", AtKey = "at", ScreenKey = "screen";
        private readonly Type _screen;

        protected ReminderBaseViewItem(string id, string title, Type screen, DateTime time)
        {
            Id = id;
            Title = title;
            _screen = screen;
            _isEnabled = Preferences.GetBool(Key + id, false);
            _time = DateTime.TryParse(Preferences.GetString(Key + id + AtKey), CultureInfo.InvariantCulture, DateTimeStyles.None, out var stored) ? stored : time;
        }

        public string Id { get; }
        public string Title { get; }

        private bool _isEnabled;
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { if (SetProperty(ref _isEnabled, value)) Save(); }
        }

        private DateTime _time;
        public DateTime Time
        {
            get { return _time; }
            set { if (SetProperty(ref _time, value)) Save(); }
        }

        /// <summary>
        /// The first time after the given one when the reminder is due, null when none is.
        /// </summary>
        public abstract DateTime? NextTime(DateTime after);

        /// <summary>
        /// Cancels the reminder's notifications and, when it is switched on, schedules its next one.
        /// </summary>
        public void Schedule()
        {
            Notifications.CancelScheduledLocalNotification(Key, Id);
            if (IsEnabled)
                ScheduleNext(DateTime.Now);
        }

        public void ScheduleNext(DateTime after)
        {
            var next = NextTime(after);
            if (next == null)
                return;
            var userInfo = new Dictionary<string, string> { [Key] = Id, [AtKey] = next.Value.ToString("s"), [ScreenKey] = _screen.FullName };
            Notifications.ScheduleLocalNotification(new NMLocalNotification { Id = Id + userInfo[AtKey], DateTime = next.Value, Title = Title, CategoryIdentifier = "REMINDERS", UserInfo = userInfo });
            if (this is ReminderRecurringViewItem)
                Notifications.ScheduleLocalNotification(next.Value, null, userInfo);
        }

        private void Save()
        {
            Preferences.PutBool(Key + Id, IsEnabled);
            Preferences.PutString(Key + Id + AtKey, Time.ToString("s"));
            Schedule();
        }

        private static INMUserPreferencesService Preferences => Mvx.Resolve<INMUserPreferencesService>();
        private static INMLocalNotificationService Notifications => Mvx.Resolve<INMLocalNotificationService>();
    }

    public class ReminderSingleViewItem : ReminderBaseViewItem
    {
        public ReminderSingleViewItem(string id, string title, Type screen, DateTime time) : base(id, title, screen, time)
        {
        }

        public DateTime MinimumTime { get; } = DateTime.Now;

        public override DateTime? NextTime(DateTime after) => Time > after ? Time : (DateTime?)null;
    }

    public class ReminderRecurringViewItem : ReminderBaseViewItem
    {
        public ReminderRecurringViewItem(string id, string title, Type screen, DateTime time) : base(id, title, screen, time)
        {
        }

        public override DateTime? NextTime(DateTime after)
        {
            var time = after.Date + Time.TimeOfDay;
            return time > after ? time : time.AddDays(1);
        }
    }
    #endregion
}
