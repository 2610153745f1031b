// Part of the MvvmCross replacement: runs work on the main thread.
using System;
using System.Threading;

namespace MvvmCross.Platform.Core
{
    public interface IMvxMainThreadDispatcher
    {
        void RequestMainThreadAction(Action action);
    }

    public static class MvxMainThread
    {
        // Runs the action now on the main thread, else through the registered dispatcher (or now when none is registered).
        public static void Run(Action action)
        {
            if (Mvx.TryResolve<IMvxMainThreadDispatcher>(out var dispatcher))
                dispatcher.RequestMainThreadAction(action);
            else
                action();
        }
    }

    // Runs at once where the synchronization context (or, without one, the thread) is the one it was made
    // with; elsewhere it posts the work to the given queue.
    public class MvxMainThreadDispatcher : IMvxMainThreadDispatcher
    {
        readonly SynchronizationContext _mainContext = SynchronizationContext.Current;
        readonly Thread _mainThread = Thread.CurrentThread;
        readonly Action<Action> _post;

        public MvxMainThreadDispatcher(Action<Action> post)
        {
            _post = post;
        }

        public void RequestMainThreadAction(Action action)
        {
            if (_mainContext != null ? SynchronizationContext.Current == _mainContext : Thread.CurrentThread == _mainThread)
                action();
            else
                _post(action);
        }
    }
}
