// Part of the Android stand-in: a fragment transaction, a set of fragment operations that its
// manager runs together once committed; added to the back stack, popping it undoes them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace AndroidX.Fragment.App
{
    public partial class FragmentTransaction : Java.Lang.Object
    {
        internal enum Op { Add, Replace, Remove, Hide, Show, Attach, Detach }

        public const int TransitNone = 0;
        public const int TransitFragmentOpen = 0x1001;
        public const int TransitFragmentClose = 0x2002;
        public const int TransitFragmentFade = 0x1003;

        readonly FragmentManager _manager;
        readonly List<(Op op, Fragment fragment, int containerId)> _ops = new List<(Op, Fragment, int)>();
        List<(Op op, Fragment fragment)> _executed;
        bool _committed;

        internal FragmentTransaction(FragmentManager manager) { _manager = manager; }

        internal bool AddedToBackStack { get; private set; }

        public string Name { get; private set; }

        public bool IsEmpty => _ops.Count == 0;

        FragmentTransaction Do(Op op, Fragment fragment, int containerId = 0, string tag = null)
        {
            if (fragment == null)
                throw new ArgumentNullException(nameof(fragment));
            if (op == Op.Add || op == Op.Replace)
            {
                if (tag != null && fragment.Tag != null && fragment.Tag != tag)
                    throw new InvalidOperationException("Can't change tag of fragment " + fragment + " to " + tag);
                if (containerId != 0 && fragment.ContainerId != 0 && fragment.ContainerId != containerId)
                    throw new InvalidOperationException("Can't change container id of fragment " + fragment);
                fragment.Tag = tag ?? fragment.Tag;
                fragment.ContainerId = containerId;
            }
            _ops.Add((op, fragment, containerId));
            return this;
        }

        public FragmentTransaction Add(Fragment fragment, string tag) => Do(Op.Add, fragment, 0, tag);

        public FragmentTransaction Add(int containerViewId, Fragment fragment) => Do(Op.Add, fragment, containerViewId);

        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) => Do(Op.Add, fragment, containerViewId, tag);

        public FragmentTransaction Replace(int containerViewId, Fragment fragment) => Do(Op.Replace, fragment, containerViewId);

        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag) => Do(Op.Replace, fragment, containerViewId, tag);

        public FragmentTransaction Remove(Fragment fragment) => Do(Op.Remove, fragment);

        public FragmentTransaction Hide(Fragment fragment) => Do(Op.Hide, fragment);

        public FragmentTransaction Show(Fragment fragment) => Do(Op.Show, fragment);

        public FragmentTransaction Attach(Fragment fragment) => Do(Op.Attach, fragment);

        public FragmentTransaction Detach(Fragment fragment) => Do(Op.Detach, fragment);

        // A text screen plays no animations.
        public FragmentTransaction SetCustomAnimations(int enter, int exit) => this;

        public FragmentTransaction SetCustomAnimations(int enter, int exit, int popEnter, int popExit) => this;

        public FragmentTransaction SetTransition(int transit) => this;

        public FragmentTransaction AddToBackStack(string name)
        {
            AddedToBackStack = true;
            Name = name;
            return this;
        }

        public int Commit() => Commit(false);

        public int CommitAllowingStateLoss() => Commit(false);

        public void CommitNow() => Commit(true);

        public void CommitNowAllowingStateLoss() => Commit(true);

        int Commit(bool now)
        {
            if (_committed)
                throw new InvalidOperationException("commit already called");
            _committed = true;
            if (now)
            {
                if (AddedToBackStack)
                    throw new InvalidOperationException("This transaction is already being added to the back stack");
                _manager.Execute(this);
            }
            else
                _manager.Enqueue(this);
            return AddedToBackStack ? _manager.BackStackEntryCount : -1;
        }

        /// <summary>The operations as they run: a replace removes the fragments in its container, then adds.</summary>
        internal IList<(Op op, Fragment fragment)> Expand(IList<Fragment> added)
        {
            var current = added.ToList();
            _executed = new List<(Op, Fragment)>();
            foreach (var (op, fragment, containerId) in _ops)
            {
                if (op == Op.Replace)
                {
                    foreach (var old in current.Where(f => f.ContainerId == containerId && f != fragment).ToList())
                    {
                        _executed.Add((Op.Remove, old));
                        current.Remove(old);
                    }
                    if (!current.Contains(fragment))
                    {
                        _executed.Add((Op.Add, fragment));
                        current.Add(fragment);
                    }
                    continue;
                }
                if (op == Op.Add || op == Op.Attach)
                    current.Add(fragment);
                else if (op == Op.Remove || op == Op.Detach)
                    current.Remove(fragment);
                _executed.Add((op, fragment));
            }
            return _executed;
        }

        /// <summary>The undoing operations, last first, for popping the back stack.</summary>
        internal IList<(Op op, Fragment fragment)> Reversed() =>
            _executed.AsEnumerable().Reverse().Select(o => (o.op switch
            {
                Op.Add => Op.Remove,
                Op.Remove => Op.Add,
                Op.Hide => Op.Show,
                Op.Show => Op.Hide,
                Op.Attach => Op.Detach,
                _ => Op.Attach
            }, o.fragment)).ToList();

        internal bool Mentions(Fragment fragment) => _executed != null && _executed.Any(o => o.fragment == fragment);
    }
}
