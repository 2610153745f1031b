// Part of the Android stand-in: the fragment manager of an activity (SupportFragmentManager) or of a
// fragment (ChildFragmentManager). It runs committed transactions on the main thread, keeps the back
// stack, moves its fragments through their life cycle in step with its host and puts their views
// into the host's container views.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.StandIn;
using Android.Views;

namespace AndroidX.Fragment.App
{
    public partial class FragmentManager : Java.Lang.Object
    {
        readonly FragmentActivity _activity;
        readonly List<Fragment> _added = new List<Fragment>();
        readonly List<Fragment> _active = new List<Fragment>();
        readonly List<FragmentTransaction> _pending = new List<FragmentTransaction>();
        readonly List<FragmentTransaction> _backStack = new List<FragmentTransaction>();
        bool _executing;

        internal FragmentManager(FragmentActivity activity, int state)
        {
            _activity = activity;
            State = state;
        }

        internal FragmentManager(Fragment parent)
        {
            ParentFragment = parent;
            State = parent.State;
        }

        internal Fragment ParentFragment { get; }

        internal FragmentActivity HostActivity => _activity ?? ParentFragment.Activity;

        /// <summary>The host's state, the most its fragments may reach.</summary>
        internal int State { get; private set; }

        /// <summary>The added fragments, in the order they were added.</summary>
        public IList<Fragment> Fragments => _added.ToList();

        public int BackStackEntryCount => _backStack.Count;

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);

        public Fragment FindFragmentByTag(string tag) =>
            _added.LastOrDefault(f => f.Tag == tag) ?? _active.LastOrDefault(f => f.Tag == tag);

        public Fragment FindFragmentById(int id) =>
            _added.LastOrDefault(f => f.ContainerId == id) ?? _active.LastOrDefault(f => f.ContainerId == id);

        #region Transactions
        internal void Enqueue(FragmentTransaction transaction)
        {
            lock (_pending)
                _pending.Add(transaction);
            Phone.Current.Post(() => ExecutePendingTransactions());
        }

        public bool ExecutePendingTransactions()
        {
            if (_executing)
                return false;
            var done = false;
            while (true)
            {
                FragmentTransaction next;
                lock (_pending)
                {
                    if (_pending.Count == 0)
                        return done;
                    next = _pending[0];
                    _pending.RemoveAt(0);
                }
                Execute(next);
                done = true;
            }
        }

        internal void Execute(FragmentTransaction transaction)
        {
            _executing = true;
            try
            {
                var ops = transaction.Expand(_added);
                if (transaction.AddedToBackStack)
                    _backStack.Add(transaction);
                Run(ops);
            }
            finally
            {
                _executing = false;
            }
        }

        public void PopBackStack() => Phone.Current.Post(() => PopBackStackImmediate());

        public bool PopBackStackImmediate()
        {
            ExecutePendingTransactions();
            if (_backStack.Count == 0)
                return false;
            var transaction = _backStack[_backStack.Count - 1];
            _backStack.RemoveAt(_backStack.Count - 1);
            _executing = true;
            try
            {
                Run(transaction.Reversed());
            }
            finally
            {
                _executing = false;
            }
            return true;
        }

        void Run(IList<(FragmentTransaction.Op op, Fragment fragment)> ops)
        {
            foreach (var (op, fragment) in ops)
            {
                switch (op)
                {
                    case FragmentTransaction.Op.Add:
                        if (_added.Contains(fragment))
                            throw new InvalidOperationException("Fragment already added: " + fragment);
                        _added.Add(fragment);
                        fragment.Added = true;
                        fragment.IsRemoving = false;
                        Activate(fragment);
                        break;
                    case FragmentTransaction.Op.Remove:
                        _added.Remove(fragment);
                        fragment.Added = false;
                        fragment.IsRemoving = true;
                        break;
                    case FragmentTransaction.Op.Hide:
                    case FragmentTransaction.Op.Show:
                        var hidden = op == FragmentTransaction.Op.Hide;
                        if (fragment.IsHidden != hidden)
                        {
                            fragment.IsHidden = hidden;
                            if (fragment.View != null)
                                fragment.View.Visibility = hidden ? ViewStates.Gone : ViewStates.Visible;
                            fragment.OnHiddenChanged(hidden);
                        }
                        break;
                    case FragmentTransaction.Op.Detach:
                        if (!fragment.Detached)
                        {
                            fragment.Detached = true;
                            _added.Remove(fragment);
                            fragment.Added = false;
                        }
                        break;
                    case FragmentTransaction.Op.Attach:
                        if (fragment.Detached)
                        {
                            fragment.Detached = false;
                            _added.Add(fragment);
                            fragment.Added = true;
                            Activate(fragment);
                        }
                        break;
                }
            }
            // Fragments going away leave before the new ones come up.
            var touched = ops.Select(o => o.fragment).Distinct().ToList();
            foreach (var fragment in touched.Where(f => !f.Added))
                MoveToState(fragment, TargetState(fragment));
            foreach (var fragment in touched.Where(f => f.Added))
                MoveToState(fragment, TargetState(fragment));
            HostActivity?.InvalidateOptionsMenu();
        }

        void Activate(Fragment fragment)
        {
            if (fragment.Manager != null && fragment.Manager != this)
                throw new InvalidOperationException("Fragment " + fragment + " belongs to another fragment manager.");
            fragment.Manager = this;
            if (!_active.Contains(fragment))
                _active.Add(fragment);
        }
        #endregion

        #region Life cycle
        /// <summary>Moves all fragments along when the host (activity or parent fragment) changes its state.</summary>
        internal void DispatchState(int state)
        {
            State = state;
            ExecutePendingTransactionsIfUp(state);
            foreach (var fragment in _active.ToList())
                MoveToState(fragment, TargetState(fragment));
        }

        void ExecutePendingTransactionsIfUp(int state)
        {
            if (state > Fragment.Initial)
                ExecutePendingTransactions();
        }

        int TargetState(Fragment fragment)
        {
            if (fragment.Added)
                return State;
            // A detached fragment, or a removed one a back stack entry can bring back, keeps its instance.
            if (fragment.Detached || _backStack.Any(t => t.Mentions(fragment)))
                return Math.Min(State, Fragment.Created);
            return Fragment.Initial;
        }

        void MoveToState(Fragment f, int target)
        {
            while (f.State < target)
            {
                switch (f.State)
                {
                    case Fragment.Initial:
                        f.Manager = this;
                        f.OnAttach(HostActivity);
                        if (ParentFragment != null)
                            ParentFragment.OnAttachFragment(f);
                        else
                            _activity.OnAttachFragment(f);
                        f.OnCreate(null);
                        break;
                    case Fragment.Created:
                        CreateView(f);
                        f.OnActivityCreated(null);
                        if (f.View != null)
                            f.OnViewStateRestored(null);
                        break;
                    case Fragment.ViewCreated:
                        f.OnStart();
                        break;
                    case Fragment.Started:
                        f.OnResume();
                        break;
                }
                f.State++;
                f.AfterStep(f.State, true);
                f.ChildManagerIfAny?.DispatchState(f.State);
            }
            while (f.State > target)
            {
                f.ChildManagerIfAny?.DispatchState(f.State - 1);
                switch (f.State)
                {
                    case Fragment.Resumed:
                        f.OnPause();
                        break;
                    case Fragment.Started:
                        f.OnStop();
                        break;
                    case Fragment.ViewCreated:
                        f.OnDestroyView();
                        if (f.View?.Parent is ViewGroup container)
                            container.RemoveView(f.View);
                        f.View = null;
                        break;
                    case Fragment.Created:
                        f.OnDestroy();
                        f.OnDetach();
                        break;
                }
                f.State--;
                f.AfterStep(f.State, false);
                if (f.State == Fragment.Initial)
                {
                    _active.Remove(f);
                    f.Manager = null;
                }
            }
        }

        void CreateView(Fragment f)
        {
            ViewGroup container = null;
            if (f.ContainerId != 0)
            {
                container = (ParentFragment != null ? ParentFragment.View?.FindViewById(f.ContainerId) : _activity.FindViewById(f.ContainerId)) as ViewGroup
                    ?? throw new InvalidOperationException("No view found for id 0x" + f.ContainerId.ToString("x") + " (" + ResourceRegistry.GetName(f.ContainerId) + ") for fragment " + f);
            }
            var view = f.OnCreateView(f.GetLayoutInflater(), container, null);
            f.View = view;
            if (view == null)
                return;
            if (f.IsHidden)
                view.Visibility = ViewStates.Gone;
            container?.AddView(view);
            f.OnViewCreated(view, null);
        }

        internal void DispatchSaveInstanceState(Bundle outState)
        {
            foreach (var fragment in _added)
            {
                fragment.OnSaveInstanceState(new Bundle());
                fragment.ChildManagerIfAny?.DispatchSaveInstanceState(outState);
            }
        }
        #endregion

        #region Options menu
        internal bool DispatchCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            var show = false;
            foreach (var fragment in _added.Where(f => !f.IsHidden && f.State >= Fragment.Created))
            {
                if (fragment.HasOptionsMenu && fragment.IsMenuVisible)
                {
                    fragment.OnCreateOptionsMenu(menu, inflater);
                    show = true;
                }
                show |= fragment.ChildManagerIfAny?.DispatchCreateOptionsMenu(menu, inflater) ?? false;
            }
            return show;
        }

        internal bool DispatchPrepareOptionsMenu(IMenu menu)
        {
            var show = false;
            foreach (var fragment in _added.Where(f => !f.IsHidden && f.State >= Fragment.Created))
            {
                if (fragment.HasOptionsMenu && fragment.IsMenuVisible)
                {
                    fragment.OnPrepareOptionsMenu(menu);
                    show = true;
                }
                show |= fragment.ChildManagerIfAny?.DispatchPrepareOptionsMenu(menu) ?? false;
            }
            return show;
        }

        internal bool DispatchOptionsItemSelected(IMenuItem item)
        {
            foreach (var fragment in _added.Where(f => !f.IsHidden && f.State >= Fragment.Created).ToList())
            {
                if (fragment.HasOptionsMenu && fragment.IsMenuVisible && fragment.OnOptionsItemSelected(item))
                    return true;
                if (fragment.ChildManagerIfAny?.DispatchOptionsItemSelected(item) == true)
                    return true;
            }
            return false;
        }
        #endregion
    }
}
