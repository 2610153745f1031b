// Part of the Android stand-in: the phone itself.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Android.StandIn
{
    public partial class Phone
    {
        readonly List<(DateTime due, long order, Action action)> _posted = new List<(DateTime, long, Action)>();
        long _order;
        TimeSpan _clockOffset;

        public Phone(string dataFolder = null)
        {
            DataFolder = dataFolder ?? Path.Combine(Path.GetTempPath(), "phone-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(DataFolder);
            Current = this;
            // The phone's language is German, as the app's users'.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
            OnCreatedNotifications();
            OnCreatedSecurity();
            OnCreatedUi();
            OnCreatedHost();
        }

        // Each part of the phone (see the other files of this folder) sets itself up in its own hook.
        partial void OnCreatedNotifications();
        partial void OnCreatedSecurity();
        partial void OnCreatedUi();
        partial void OnCreatedHost();

        readonly Dictionary<string, Func<Java.Lang.Object>> _systemServices = new Dictionary<string, Func<Java.Lang.Object>>();

        public void AddSystemService(string name, Func<Java.Lang.Object> service)
        {
            _systemServices[name] = service;
        }

        public Java.Lang.Object GetSystemService(string name)
        {
            return _systemServices.TryGetValue(name, out var service) ? service() : null;
        }

        public static Phone Current { get; set; }

        public string DataFolder { get; }

        public string PackageName { get; set; } = "de.app";

        // The phone's clock; `clock +minutes` moves it forward.
        public DateTime Now => DateTime.Now + _clockOffset;

        public void AdvanceClock(TimeSpan span)
        {
            _clockOffset += span;
            RunUntilIdle();
        }

        public void Post(Action action, long delayMillis = 0)
        {
            lock (_posted)
                _posted.Add((Now.AddMilliseconds(delayMillis), _order++, action));
        }

        public void RemovePosted(Action action)
        {
            lock (_posted)
                _posted.RemoveAll(p => p.action == action);
        }

        // Runs all work that is due, including the work it posts, until none is left.
        public void RunUntilIdle()
        {
            while (true)
            {
                (DateTime due, long order, Action action) next = default;
                lock (_posted)
                {
                    var now = Now;
                    var index = -1;
                    // Among the due items, the lowest posting order wins, not the earliest due
                    // time as in Android's message queue. For example, a 100 ms post made at 0
                    // runs before an immediate post made at 50 ms once both are due.
                    for (var i = 0; i < _posted.Count; i++)
                        if (_posted[i].due <= now && (index < 0 || _posted[i].order < _posted[index].order))
                            index = i;
                    if (index < 0)
                        break;
                    next = _posted[index];
                    _posted.RemoveAt(index);
                }
                next.action();
                OnSettling();
            }
        }

        partial void OnSettling();
    }
}
