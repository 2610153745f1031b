// Part of the Android stand-in: the fragment manager of an activity or a fragment.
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
        readonly Fragment _parent;
        readonly List<Fragment> _added = new List<Fragment>();
        readonly List<Fragment> _active = new List<Fragment>();
        readonly List<FragmentTransaction> _pending = new List<FragmentTransaction>();

        internal FragmentManager(FragmentActivity activity, int state)
        {
            _activity = activity;
            State = state;
        }

        internal FragmentManager(Fragment parent)
        {
            _parent = parent;
            State = parent.State;
        }

        internal FragmentActivity HostActivity => _activity ?? _parent.Activity;

        // The host's state, the most its fragments may reach.
        internal int State { get; private set; }

        public IList<Fragment> Fragments => _added.ToList();

        public Fragment FindFragmentByTag(string tag) =>
            _added.LastOrDefault(f => f.Tag == tag) ?? _active.LastOrDefault(f => f.Tag == tag);

        #region Transactions
        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);

        internal void Enqueue(FragmentTransaction transaction)
        {
            _pending.Add(transaction);
            Phone.Current.Post(ExecutePendingTransactions);
        }

        internal void ExecutePendingTransactions()
        {
            while (_pending.Count > 0)
            {
                var next = _pending[0];
                _pending.RemoveAt(0);
                Execute(next);
            }
        }

        internal void Execute(FragmentTransaction transaction)
        {
            foreach (var (op, fragment) in transaction.Ops)
            {
                switch (op)
                {
                    case FragmentTransaction.Op.Add:
                    case FragmentTransaction.Op.Attach:
                        if (op == FragmentTransaction.Op.Attach ? !fragment.Detached : _added.Contains(fragment))
                            break;
                        if (fragment.Manager != null && fragment.Manager != this)
                            throw new InvalidOperationException("Fragment " + fragment + " belongs to another fragment manager.");
                        fragment.Detached = false;
                        fragment.Added = true;
                        fragment.Manager = this;
                        _added.Add(fragment);
                        if (!_active.Contains(fragment))
                            _active.Add(fragment);
                        break;
                    case FragmentTransaction.Op.Remove:
                    case FragmentTransaction.Op.Detach:
                        fragment.Detached = op == FragmentTransaction.Op.Detach;
                        fragment.Added = false;
                        _added.Remove(fragment);
                        break;
                    default:
                        var hidden = op == FragmentTransaction.Op.Hide;
                        if (fragment.IsHidden == hidden)
                            break;
                        fragment.IsHidden = hidden;
                        if (fragment.View != null)
                            fragment.View.Visibility = hidden ? ViewStates.Gone : ViewStates.Visible;
                        fragment.OnHiddenChanged(hidden);
                        break;
                }
            }
            // Fragments going away leave before the new ones come up.
            var touched = transaction.Ops.Select(o => o.fragment).Distinct().ToList();
            foreach (var fragment in touched.Where(f => !f.Added).Concat(touched.Where(f => f.Added)))
                MoveToState(fragment, TargetState(fragment));
            // Every executed transaction invalidates the options menu, whereas AndroidX
            // invalidates it only when a fragment touched by the transaction has a visible options
            // menu.
            HostActivity?.InvalidateOptionsMenu();
        }
        #endregion

        #region Life cycle
        internal void DispatchState(int state)
        {
            State = state;
            if (state > Fragment.Initial)
                ExecutePendingTransactions();
            foreach (var fragment in _active.ToList())
                MoveToState(fragment, TargetState(fragment));
        }

        // A detached fragment keeps its instance but not its view; a removed one is destroyed.
        int TargetState(Fragment fragment) =>
            fragment.Added ? State : fragment.Detached ? Math.Min(State, Fragment.Created) : Fragment.Initial;

        void MoveToState(Fragment f, int target)
        {
            while (f.State < target)
            {
                switch (f.State)
                {
                    case Fragment.Initial:
                        f.Manager = this;
                        _parent?.OnAttachFragment(f);
                        // Every fragment is created with a null saved state, OnViewStateRestored
                        // also gets null, and DispatchSaveInstanceState hands each fragment a
                        // fresh Bundle that is never kept, so no state is ever restored; AndroidX
                        // passes back the state saved earlier.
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
                // Stepping down from Resumed to Started calls no OnPause, and reaching Initial
                // calls no OnDetach; AndroidX calls OnPause when a fragment leaves the resumed
                // state and OnDetach after OnDestroy.
                switch (f.State)
                {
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
                container = (_parent != null ? _parent.View?.FindViewById(f.ContainerId) : _activity.FindViewById(f.ContainerId)) as ViewGroup
                    ?? throw new InvalidOperationException("No view found for id 0x" + f.ContainerId.ToString("x") + " (" + ResourceRegistry.GetName(f.ContainerId) + ") for fragment " + f);
            var view = f.OnCreateView(f.GetLayoutInflater(), container, null);
            f.View = view;
            if (view == null)
                return;
            if (f.IsHidden)
                view.Visibility = ViewStates.Gone;
            container?.AddView(view);
            f.OnViewCreated(view, null);
        }

        internal void DispatchSaveInstanceState()
        {
            foreach (var fragment in _added)
            {
                fragment.OnSaveInstanceState(new Bundle());
                fragment.ChildManagerIfAny?.DispatchSaveInstanceState();
            }
        }
        #endregion

        #region Options menu
        IEnumerable<Fragment> Shown => _added.Where(f => !f.IsHidden && f.State >= Fragment.Created).ToList();

        internal bool DispatchCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            var show = false;
            foreach (var fragment in Shown)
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

        internal bool DispatchOptionsItemSelected(IMenuItem item) =>
            Shown.Any(f => (f.HasOptionsMenu && f.IsMenuVisible && f.OnOptionsItemSelected(item))
                || f.ChildManagerIfAny?.DispatchOptionsItemSelected(item) == true);
        #endregion
    }
}
