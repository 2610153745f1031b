// Part of the Android stand-in: an activity that hosts fragments.
using Android.Views;

namespace AndroidX.Fragment.App
{
    public partial class FragmentActivity : Android.App.Activity
    {
        FragmentManager _supportFragmentManager;

        public FragmentActivity() { }

        public FragmentManager SupportFragmentManager => _supportFragmentManager ??= new FragmentManager(this, FragmentState(LifeState, LifeState));

        internal override void MoveFragments(int state) => SupportFragmentManager.DispatchState(FragmentState(state, LifeState));

        // The activity's states as its fragments see them: created (with views once started), started, resumed.
        static int FragmentState(int state, int from) => state switch
        {
            Created => from >= Started ? Fragment.ViewCreated : Fragment.Created,
            Started => Fragment.Started,
            Resumed => Fragment.Resumed,
            _ => Fragment.Initial
        };

        internal override void SaveFragments() => SupportFragmentManager.DispatchSaveInstanceState();

        internal override bool CreateOptionsMenu(IMenu menu) =>
            base.CreateOptionsMenu(menu) | SupportFragmentManager.DispatchCreateOptionsMenu(menu, MenuInflater);

        internal override bool MenuItemSelected(IMenuItem item) =>
            base.MenuItemSelected(item) || SupportFragmentManager.DispatchOptionsItemSelected(item);
    }
}
