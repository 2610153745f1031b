// Part of the Android stand-in: the phone as the app's host.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Runtime;

namespace Android.StandIn
{
    public partial class Phone
    {
        const string ActionMain = "android.intent.action.MAIN";

        readonly List<Activity> _activities = new List<Activity>();
        readonly List<Dialog> _dialogs = new List<Dialog>();
        readonly List<string> _toasts = new List<string>();
        readonly List<string> _passedScreens = new List<string>();
        Activity _unshown;
        Thread _mainThread;
        HostSynchronizationContext _context;
        bool _started;
        readonly Android.OS.PowerManager _powerManager = new Android.OS.PowerManager();

        partial void OnCreatedHost()
        {
            AddSystemService(Context.PowerService, () => _powerManager);
        }

        public IReadOnlyList<Activity> Activities => _activities.ToList();

        public Activity TopActivity => _activities.LastOrDefault();

        public bool AppClosed => _started && _activities.Count == 0;

        // The share chooser the app opened, until it is closed with `back` or `cancel`.
        public Intent Chooser { get; private set; }

        internal bool IsMainThread => _mainThread == null || Thread.CurrentThread == _mainThread;

        // Creates the app's [Application] class, then starts its main launcher activity (or the given one, for a host that is no app).
        public void Start(Assembly appAssembly, Type launcherActivity = null)
        {
            OnPhone(() =>
            {
                RegisterResources(appAssembly);
                PackageName = appAssembly.GetName().Name.ToLowerInvariant();
                var types = appAssembly.GetTypes();
                var applicationType = types.FirstOrDefault(t => typeof(Application).IsAssignableFrom(t) && t.IsDefined(typeof(ApplicationAttribute), false));
                var application = applicationType == null ? new Application()
                    : (Application)Create(applicationType, IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
                Application.Context = application;
                application.OnCreate();
                var launcher = launcherActivity ?? types.FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>(false)?.MainLauncher == true)
                    ?? throw new InvalidOperationException("The app has no main launcher activity.");
                _started = true;
                StartActivity(application, new Intent(application, launcher) { Action = ActionMain }.AddFlags(ActivityFlags.NewTask));
            });
        }

        // Runs work as the phone's main thread does, then lets everything it started settle.
        void OnPhone(Action action)
        {
            _mainThread = Thread.CurrentThread;
            _context ??= new HostSynchronizationContext(this);
            var previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(_context);
            try
            {
                var baseline = BusyWorkers();
                action();
                Settle(baseline);
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        // Runs the posted work until none is due and no background work the app started is still running.
        void Settle(int baseline)
        {
            var watch = System.Diagnostics.Stopwatch.StartNew();
            for (var quiet = 0; quiet < 2 && watch.ElapsedMilliseconds < 30000;)
            {
                RunUntilIdle();
                var posts = Interlocked.Read(ref _context.Posts);
                var busy = Volatile.Read(ref _context.Operations) > 0 || ThreadPool.PendingWorkItemCount > 0 || BusyWorkers() > baseline;
                Thread.Sleep(busy ? 10 : 2);
                quiet = busy || posts != Interlocked.Read(ref _context.Posts) ? 0 : quiet + 1;
            }
            RunUntilIdle();
        }

        static int BusyWorkers()
        {
            ThreadPool.GetMaxThreads(out var max, out _);
            ThreadPool.GetAvailableThreads(out var available, out _);
            return max - available;
        }

        static object Create(Type type, params object[] args)
        {
            try
            {
                return Activator.CreateInstance(type, args);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        #region Activities
        internal void StartActivity(Context context, Intent intent)
        {
            if (!(context is Activity) && (intent.Flags & ActivityFlags.NewTask) == 0)
                throw new InvalidOperationException("Calling startActivity() from outside of an Activity context requires the FLAG_ACTIVITY_NEW_TASK flag.");
            if (intent.Action == Intent.ActionChooser)
            {
                Post(() => Chooser = intent);
                return;
            }
            // Only an intent that names an Activity class resolves here. Android would also
            // resolve an implicit intent by its action and intent filters, and when nothing
            // matches it throws ActivityNotFoundException rather than InvalidOperationException.
            if (intent.ComponentType == null || !typeof(Activity).IsAssignableFrom(intent.ComponentType))
                throw new InvalidOperationException("No activity found to handle the intent " + intent.Action + " " + intent.ComponentType);
            Post(() => Launch(intent));
        }

        // Creates the intent's activity on top of the task; the flags and NoHistory decide which activities leave.
        void Launch(Intent intent)
        {
            _started = true;
            var leaving = new List<Activity>();
            if ((intent.Flags & (ActivityFlags.NewTask | ActivityFlags.ClearTask)) == (ActivityFlags.NewTask | ActivityFlags.ClearTask))
                leaving.AddRange(_activities);
            else if ((intent.Flags & ActivityFlags.ClearTop) != 0)
            {
                var index = _activities.FindLastIndex(a => a.GetType() == intent.ComponentType);
                if (index >= 0)
                    leaving.AddRange(_activities.Skip(index));
            }
            var previous = TopActivity;
            if (previous != null && previous == _unshown)
                _passedScreens.Add(ActivityScreen(previous));
            if (previous?.LifeState == Activity.Resumed)
                previous.PerformPause();
            var activity = (Activity)Create(intent.ComponentType);
            activity.Intent = intent;
            _activities.Add(activity);
            activity.PerformCreate();
            if (!activity.IsFinishing)
            {
                activity.PerformStart();
                activity.PerformResume();
                _unshown = activity;
            }
            if (previous != null && !leaving.Contains(previous) && previous.Attribute?.NoHistory == true)
                leaving.Add(previous);
            foreach (var old in leaving)
                RemoveActivity(old);
            if (previous != null && _activities.Contains(previous) && previous.LifeState == Activity.Started)
                previous.PerformStop(true);
        }

        // Takes a finished activity off the task; the one below it comes back on top.
        internal void RemoveActivity(Activity activity)
        {
            var index = _activities.IndexOf(activity);
            if (index < 0)
                return;
            activity.IsFinishing = true;
            if (activity.LifeState == Activity.Resumed)
                activity.PerformPause();
            _activities.RemoveAt(index);
            if (index == _activities.Count && TopActivity is Activity next && !next.IsFinishing)
            {
                if (next.LifeState == Activity.Created)
                    next.PerformStart();
                if (next.LifeState == Activity.Started)
                    next.PerformResume();
            }
            if (activity.LifeState == Activity.Started)
                activity.PerformStop(false);
            if (activity.LifeState == Activity.Created)
                activity.PerformDestroy();
        }
        #endregion

        #region Dialogs, toasts
        internal void ShowDialog(Dialog dialog)
        {
            if (!_dialogs.Contains(dialog))
                _dialogs.Add(dialog);
        }

        internal void CloseDialog(Dialog dialog) => _dialogs.Remove(dialog);

        internal void CloseDialogsOf(Activity activity) => _dialogs.RemoveAll(d => d.Context == activity);

        // The dialogs over the top activity, the front one last.
        internal IList<Dialog> OpenDialogs => _dialogs.Where(d => !(d.Context is Activity a) || a == TopActivity).ToList();

        internal void ShowToast(string text)
        {
            lock (_toasts)
                _toasts.Add(text);
        }

        internal IList<string> TakeToasts()
        {
            lock (_toasts)
            {
                var toasts = _toasts.ToList();
                _toasts.Clear();
                return toasts;
            }
        }

        internal void CloseChooser() => Chooser = null;
        #endregion

        // Hands the continuations of the app's awaits to the phone's main thread.
        sealed class HostSynchronizationContext : SynchronizationContext
        {
            readonly Phone _phone;
            internal long Posts;
            internal int Operations;

            public HostSynchronizationContext(Phone phone) { _phone = phone; }

            public override void Post(SendOrPostCallback d, object state)
            {
                Interlocked.Increment(ref Posts);
                _phone.Post(() => d(state));
            }

            public override void OperationStarted() => Interlocked.Increment(ref Operations);

            public override void OperationCompleted() => Interlocked.Decrement(ref Operations);
        }
    }
}
