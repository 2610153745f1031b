// Part of the MvvmCross replacement: runs work on the UI thread (the phone's main thread).
using System;
using System.Threading;

namespace MvvmCross.Platform.Core
{
    public interface IMvxMainThreadDispatcher
    {
        bool RequestMainThreadAction(Action action, bool maskExceptions = true);
    }

    public static class MvxMainThread
    {
        /// <summary>Runs the action now on the main thread, else through the registered dispatcher (or now when none is registered).</summary>
        public static void Run(Action action)
        {
            if (Mvx.TryResolve<IMvxMainThreadDispatcher>(out var dispatcher))
                dispatcher.RequestMainThreadAction(action, false);
            else
                action();
        }
    }

    /// <summary>Runs at once on the thread it was made on; other threads post the work to the given queue.</summary>
    public class MvxMainThreadDispatcher : IMvxMainThreadDispatcher
    {
        readonly int _mainThreadId = Thread.CurrentThread.ManagedThreadId;
        readonly Action<Action> _post;

        public MvxMainThreadDispatcher(Action<Action> post)
        {
            _post = post;
        }

        public bool RequestMainThreadAction(Action action, bool maskExceptions = true)
        {
            Action run = () =>
            {
                try
                {
                    action();
                }
                catch (Exception exception) when (maskExceptions)
                {
                    Mvx.Warning("Exception masked on the main thread: {0}", exception);
                }
            };
            if (Thread.CurrentThread.ManagedThreadId == _mainThreadId)
                run();
            else
                _post(run);
            return true;
        }
    }
}
