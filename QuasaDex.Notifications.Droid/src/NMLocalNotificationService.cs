/*
 * Scheduling first cancels any equal stored notification, saves the grown list, and then sets an
 * exact alarm whose pending intent is keyed by the notification's Guid. Each cancel reloads the
 * list, cancels the alarm of every match through a rebuilt pending intent, and saves the rest.
 * When an alarm fires, the receivers call OnDelivered so the entry leaves the list. One static
 * lock serializes every load-modify-save sequence on the stored JSON.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using MvvmCross.Platform;
using Newtonsoft.Json;
using QuasaDex.Data.Core.UserPreferences;
using QuasaDex.Notifications.Core.LocalNotifications;

namespace QuasaDex.Notifications.Droid
{
    /// <summary>
    /// Local notifications on Android: each scheduled notification is an alarm that sends it to the
    /// app's show receiver (or, without a title, to its silent receiver); the scheduled list is kept
    /// as JSON in the user preferences until the notifications are delivered or cancelled.
    /// </summary>
    public class NMLocalNotificationService : INMLocalNotificationService
    {
        #region Fields
        const string ScheduledNotificationsKey = "NMLocalNotificationService.ScheduledNotifications";
        /// <summary>
        /// Static, so all instances and the static OnDelivered share it; without it, two concurrent
        /// changes could each load the list and the later save would drop the other's change.
        /// </summary>
        static readonly object ScheduledNotificationsLock = new object();
        readonly INMUserPreferencesService _userPreferencesService;
        #endregion

        #region Interface
        public NMLocalNotificationService(INMUserPreferencesService userPreferencesService)
        {
            _userPreferencesService = userPreferencesService;
        }
        #endregion

        #region Properties
        Context Context { get { return Application.Context; } }

        AlarmManager AlarmManager { get { return (AlarmManager)Context.GetSystemService(Context.AlarmService); } }

        /// <summary>
        /// Read fresh on each access, so it follows the user switching the app's notifications on
        /// or off.
        /// </summary>
        public bool LocalNotificationsEnabled
        {
            get { return NMNotificationHelper.GetNotificationManager(Context).AreNotificationsEnabled(); }
        }

        /// <summary>
        /// The getter returns a freshly deserialized copy, so changes to it are not stored. The
        /// setter replaces everything: it cancels all alarms, then schedules each given
        /// notification; null only clears.
        /// </summary>
        public IList<NMLocalNotification> ScheduledNotifications
        {
            get { return Load(); }
            set
            {
                CancelAllScheduledLocalNotifications();
                foreach (var notification in value ?? new List<NMLocalNotification>())
                    ScheduleLocalNotification(notification);
            }
        }
        #endregion

        #region INMLocalNotificationService implementation
        public Task<bool> RegisterForLocalNotifications()
        {
            // Android asks for no permission; the user may only have switched notifications off.
            return Task.FromResult(LocalNotificationsEnabled);
        }

        public Guid ScheduleActionableLocalNotification(DateTime dateTime, string title, string categoryIdentifier = null, IDictionary<string, string> userInfo = null)
        {
            return ScheduleLocalNotification(new NMLocalNotification { DateTime = dateTime, Title = title, CategoryIdentifier = categoryIdentifier, UserInfo = userInfo });
        }

        public Guid ScheduleLocalNotification(DateTime dateTime, string title, IDictionary<string, string> userInfo = null)
        {
            return ScheduleActionableLocalNotification(dateTime, title, null, userInfo);
        }

        /// <summary>
        /// A notification with the Id of a scheduled one replaces it; without an Id it gets its Guid
        /// as Id.
        /// </summary>
        public Guid ScheduleLocalNotification(NMLocalNotification localNotification)
        {
            if (localNotification.Id == null)
                localNotification.Id = localNotification.Guid.ToString();

            lock (ScheduledNotificationsLock)
            {
                // Removes both the stored entry and the alarm of an equal notification. Cancel
                // takes the same lock again, which does not deadlock because Monitor locks are
                // re-entrant on one thread.
                Cancel(notification => notification.Equals(localNotification));
                var scheduled = Load();
                scheduled.Add(localNotification);
                Save(scheduled);
            }
            // new DateTimeOffset(DateTime) follows the DateTime's Kind: a Local or Unspecified
            // time is read in the device's zone and a Utc one as UTC, then converted to epoch
            // milliseconds.
            var triggerAtMillis = new DateTimeOffset(localNotification.DateTime).ToUnixTimeMilliseconds();
            // An RTC wakeup alarm that fires even while the device idles; setting it again with an
            // equal pending intent replaces the earlier alarm.
            AlarmManager.SetExactAndAllowWhileIdle(AlarmType.RtcWakeup, triggerAtMillis, CreateAlarmIntent(localNotification));
            return localNotification.Guid;
        }

        public void CancelScheduledLocalNotification(Guid guid)
        {
            Cancel(notification => notification.Guid == guid);
        }

        public void CancelScheduledLocalNotifications(IList<Guid> guids)
        {
            // An empty list matches nothing.
            Cancel(notification => guids.Contains(notification.Guid));
        }

        public void CancelScheduledLocalNotification(string key, string value = null)
        {
            // With a null value, any notification holding the key matches, whatever its value.
            Cancel(notification => HasUserInfo(notification, key, value));
        }

        public void CancelAllScheduledLocalNotifications()
        {
            Cancel(notification => true);
        }

        public bool ExistsNotificationWithUserInfo(string key, string value = null)
        {
            return Load().Any(notification => HasUserInfo(notification, key, value));
        }

        public void RemoveNotificationsFromNotificationCenter()
        {
            NMNotificationHelper.GetNotificationManager(Context).CancelAll();
        }
        #endregion

        #region Internal methods
        /// <summary>
        /// Runs when an alarm has fired, so only the stored entry is removed; the alarm is gone
        /// already. The registered service is cast to this class to reach its preferences.
        /// </summary>
        internal static void OnDelivered(NMLocalNotification localNotification)
        {
            var service = (NMLocalNotificationService)Mvx.Resolve<INMLocalNotificationService>();
            lock (ScheduledNotificationsLock)
            {
                var scheduled = service.Load();
                scheduled.RemoveAll(notification => notification.Guid == localNotification.Guid);
                service.Save(scheduled);
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Example: UserInfo {"id":"7"} matches key "id" with value null or "7" but not "8"; a
        /// missing key or a null UserInfo never matches.
        /// </summary>
        static bool HasUserInfo(NMLocalNotification notification, string key, string value)
        {
            return notification.UserInfo != null && notification.UserInfo.TryGetValue(key, out var userInfoValue) && (value == null || userInfoValue == value);
        }

        void Cancel(Func<NMLocalNotification, bool> predicate)
        {
            lock (ScheduledNotificationsLock)
            {
                var scheduled = Load();
                // The matches are copied to a list first, because removing from a list while
                // enumerating it throws.
                foreach (var notification in scheduled.Where(predicate).ToList())
                {
                    // A pending intent built the same way as at scheduling, with the same request
                    // code, action and link, is what lets AlarmManager find the alarm.
                    AlarmManager.Cancel(CreateAlarmIntent(notification));
                    scheduled.Remove(notification);
                }
                Save(scheduled);
            }
        }

        /// <summary>
        /// The request code comes from the Guid, so each notification gets its own pending intent;
        /// UpdateCurrent refreshes the extras of an existing one.
        /// </summary>
        PendingIntent CreateAlarmIntent(NMLocalNotification notification)
        {
            // A null or empty title selects the silent receiver, which shows nothing.
            var action = String.IsNullOrEmpty(notification.Title) ? NMNotificationHelper.SilentNotificationAction : NMNotificationHelper.ShowNotificationAction;
            var intent = NMNotificationHelper.CreateNotificationIntent(action, notification);
            return PendingIntent.GetBroadcast(Context, NMNotificationHelper.GetRequestCode(notification), intent, PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable);
        }

        List<NMLocalNotification> Load()
        {
            var json = _userPreferencesService.GetString(ScheduledNotificationsKey);
            // No stored value yields an empty list, so callers can always add to the result.
            return json == null ? new List<NMLocalNotification>() : JsonConvert.DeserializeObject<List<NMLocalNotification>>(json);
        }

        void Save(List<NMLocalNotification> scheduled)
        {
            _userPreferencesService.PutString(ScheduledNotificationsKey, JsonConvert.SerializeObject(scheduled));
        }
        #endregion
    }
}
