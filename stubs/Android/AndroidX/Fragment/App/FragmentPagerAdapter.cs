// Part of the Android stand-in: a pager adapter whose pages are fragments.
using Android.Views;

namespace AndroidX.Fragment.App
{
    public abstract class FragmentPagerAdapter : ViewPager.Widget.PagerAdapter
    {
        readonly FragmentManager _fragmentManager;
        FragmentTransaction _transaction;
        Fragment _primary;

        protected FragmentPagerAdapter(FragmentManager fm) { _fragmentManager = fm; }

        public abstract Fragment GetItem(int position);

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            _transaction ??= _fragmentManager.BeginTransaction();
            // The tag uses the position itself; Android's adapter uses GetItemId(position), which
            // is the position unless overridden, and this stub has no GetItemId.
            var tag = "android:switcher:" + container.Id + ":" + position;
            var fragment = _fragmentManager.FindFragmentByTag(tag);
            if (fragment != null)
                _transaction.Attach(fragment);
            else
                _transaction.Add(container.Id, fragment = GetItem(position), tag);
            if (fragment != _primary)
            {
                fragment.SetMenuVisibility(false);
                fragment.UserVisibleHint = false;
            }
            return fragment;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            _transaction ??= _fragmentManager.BeginTransaction();
            _transaction.Detach((Fragment)@object);
            if (@object == _primary)
                _primary = null;
        }

        public override void SetPrimaryItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            var fragment = (Fragment)@object;
            if (fragment == _primary)
                return;
            if (_primary != null)
            {
                _primary.SetMenuVisibility(false);
                _primary.UserVisibleHint = false;
            }
            fragment.SetMenuVisibility(true);
            fragment.UserVisibleHint = true;
            _primary = fragment;
        }

        public override void FinishUpdate(ViewGroup container)
        {
            var transaction = _transaction;
            _transaction = null;
            transaction?.CommitNow();
        }

        public override bool IsViewFromObject(View view, Java.Lang.Object @object) => ((Fragment)@object).View == view;
    }
}
