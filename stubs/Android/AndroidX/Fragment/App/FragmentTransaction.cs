// Part of the Android stand-in: a fragment transaction.
using System;
using System.Collections.Generic;

namespace AndroidX.Fragment.App
{
    public partial class FragmentTransaction : Java.Lang.Object
    {
        internal enum Op { Add, Remove, Hide, Show, Attach, Detach }

        readonly FragmentManager _manager;
        bool _committed;

        internal FragmentTransaction(FragmentManager manager) { _manager = manager; }

        internal readonly List<(Op op, Fragment fragment)> Ops = new List<(Op, Fragment)>();

        FragmentTransaction Do(Op op, Fragment fragment)
        {
            Ops.Add((op, fragment ?? throw new ArgumentNullException(nameof(fragment))));
            return this;
        }

        public FragmentTransaction Add(Fragment fragment, string tag) => Add(0, fragment, tag);

        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag)
        {
            if (fragment.Tag != null && tag != fragment.Tag)
                throw new InvalidOperationException("Can't change tag of fragment " + fragment + " to " + tag);
            fragment.Tag = tag;
            // The container id is overwritten here; Android throws when the fragment already has a
            // different nonzero container id.
            fragment.ContainerId = containerViewId;
            return Do(Op.Add, fragment);
        }

        public FragmentTransaction Remove(Fragment fragment) => Do(Op.Remove, fragment);

        public FragmentTransaction Hide(Fragment fragment) => Do(Op.Hide, fragment);

        public FragmentTransaction Show(Fragment fragment) => Do(Op.Show, fragment);

        internal FragmentTransaction Attach(Fragment fragment) => Do(Op.Attach, fragment);

        internal FragmentTransaction Detach(Fragment fragment) => Do(Op.Detach, fragment);

        // The manager runs the operations when the main thread next gets to it.
        public int Commit()
        {
            MarkCommitted();
            _manager.Enqueue(this);
            return -1;
        }

        internal void CommitNow()
        {
            MarkCommitted();
            _manager.Execute(this);
        }

        void MarkCommitted()
        {
            if (_committed)
                throw new InvalidOperationException("commit already called");
            _committed = true;
        }
    }
}
