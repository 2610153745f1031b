// Part of the Android stand-in: an activity that hosts fragments through its SupportFragmentManager.
using System;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace AndroidX.Fragment.App
{
    public partial class FragmentActivity : Android.App.Activity
    {
        FragmentManager _supportFragmentManager;

        public FragmentActivity() { }

        public FragmentActivity(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public FragmentManager SupportFragmentManager => _supportFragmentManager ??= new FragmentManager(this, FragmentState(LifeState, LifeState));

        public virtual void OnAttachFragment(Fragment fragment) { }

        internal override void MoveFragments(int state) => SupportFragmentManager.DispatchState(FragmentState(state, LifeState));

        // The activity's states as its fragments see them: created (with views once started), started, resumed.
        static int FragmentState(int state, int from) => state switch
        {
            Created => from >= Started ? Fragment.ViewCreated : Fragment.Created,
            Started => Fragment.Started,
            Resumed => Fragment.Resumed,
            _ => Fragment.Initial
        };

        internal override void SaveFragments(Bundle outState) => SupportFragmentManager.DispatchSaveInstanceState(outState);

        internal override bool CreateOptionsMenu(IMenu menu) =>
            base.CreateOptionsMenu(menu) | SupportFragmentManager.DispatchCreateOptionsMenu(menu, MenuInflater);

        internal override bool PrepareOptionsMenu(IMenu menu) =>
            base.PrepareOptionsMenu(menu) | SupportFragmentManager.DispatchPrepareOptionsMenu(menu);

        internal override bool MenuItemSelected(IMenuItem item) =>
            base.MenuItemSelected(item) || SupportFragmentManager.DispatchOptionsItemSelected(item);

        /// <summary>Back pops the fragment back stack first; with none left the activity finishes.</summary>
        public override void OnBackPressed()
        {
            if (!SupportFragmentManager.PopBackStackImmediate())
                base.OnBackPressed();
        }
    }
}
