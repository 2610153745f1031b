// Part of the Android stand-in: a fragment.
using System;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Views;

namespace AndroidX.Fragment.App
{
    public partial class Fragment : Java.Lang.Object
    {
        /// <summary>
        /// Fragments go straight from Initial to Created with no attach step, and there is no
        /// OnAttach to override, unlike the AndroidX Fragment, which calls OnAttach before
        /// OnCreate.
        /// </summary>
        internal const int Initial = 0, Created = 1, ViewCreated = 2, Started = 3, Resumed = 4;

        FragmentManager _childFragmentManager;
        bool _hasOptionsMenu;

        public Fragment() { }

        internal int State;
        internal FragmentManager Manager;
        internal int ContainerId;
        internal bool Added, Detached;
        internal bool IsMenuVisible = true;

        public FragmentActivity Activity => Manager?.HostActivity;

        public Context Context => Activity;

        public Resources Resources => (Context ?? throw new InvalidOperationException("Fragment " + this + " not attached to a context.")).Resources;

        public View View { get; internal set; }

        public string Tag { get; internal set; }

        public FragmentManager ChildFragmentManager => _childFragmentManager ??= new FragmentManager(this);

        internal FragmentManager ChildManagerIfAny => _childFragmentManager;

        public bool IsHidden { get; internal set; }

        public virtual bool UserVisibleHint { get; set; } = true;

        public bool HasOptionsMenu
        {
            get => _hasOptionsMenu;
            set
            {
                if (_hasOptionsMenu != value && Added && !IsHidden)
                    Activity?.InvalidateOptionsMenu();
                _hasOptionsMenu = value;
            }
        }

        internal void SetMenuVisibility(bool menuVisible)
        {
            if (IsMenuVisible != menuVisible && HasOptionsMenu && Added && !IsHidden)
                Activity?.InvalidateOptionsMenu();
            IsMenuVisible = menuVisible;
        }

        #region Life cycle
        public virtual void OnAttachFragment(Fragment childFragment) { }

        public virtual void OnCreate(Bundle savedInstanceState) { }

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;

        public virtual void OnViewCreated(View view, Bundle savedInstanceState) { }

        public virtual void OnActivityCreated(Bundle savedInstanceState) { }

        public virtual void OnViewStateRestored(Bundle savedInstanceState) { }

        public virtual void OnStart() { }

        public virtual void OnResume() { }

        public virtual void OnStop() { }

        public virtual void OnDestroyView() { }

        public virtual void OnDestroy() { }

        public virtual void OnHiddenChanged(bool hidden) { }

        public virtual void OnSaveInstanceState(Bundle outState) { }

        internal virtual LayoutInflater GetLayoutInflater() => Context.LayoutInflater;

        internal virtual void AfterStep(int newState, bool up) { }
        #endregion

        #region Options menu
        public virtual void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater) { }

        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
        #endregion

        /// <summary>
        /// Shows only the type name and tag; the AndroidX ToString also includes an identity hash
        /// and the fragment's id.
        /// </summary>
        public override string ToString() => GetType().Name + (Tag != null ? " (" + Tag + ")" : "");
    }
}
