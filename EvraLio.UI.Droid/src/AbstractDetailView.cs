/*
 * Hosts child pages of a detail screen in a ViewPager, with a TabLayout that mirrors the pager.
 * The host hands each requested child fragment to a request-based pager adapter through
 * ShowRequestImmediately. The tabs get custom icon-and-title views built from the view model's
 * EntryCategoryBarViewItems. Selection flows both ways: tapping a tab runs TabSelectedCommand with
 * the tab index, and the view model's SelectedEntryCategoryIndex moves the pager. During a swipe,
 * the page coming into view has its UserVisibleHint raised early, and the hint is cleared again if
 * the swipe settles back.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.ViewPager.Widget;
using Google.Android.Material.Tabs;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Core.ViewModels;
using MvvmCross.Plugins.Color.Droid;
using QuasaDex.Core.Droid;
using System;
using EvraLio.Core;

namespace EvraLio.UI.Droid
{
    public abstract class AbstractDetailView : BaseHostSupportFragment, TabLayout.IOnTabSelectedListener
    {
        #region INSTANCE VARIABLES

        protected TabLayout _tabLayout;
        protected ViewPager _viewPager;
        /// <summary>
        /// Created in SetupUi during OnCreateView; ShowRequestImmediately relies on it, so the view
        /// must exist before pages are added.
        /// </summary>
        protected NMRequestBasedSupportFragmentPagerAdapter _adapter;

        /// <summary>
        /// _isChangingPages stays true from the first nonzero scroll offset of a swipe until the
        /// pager goes idle. _appearingPage is the page whose visibility hint that swipe raised.
        /// </summary>
        private bool _isChangingPages;
        private int _appearingPage;

        #endregion

        #region ABSTRACT

        /// <summary>
        /// Runs first in SetupUi, before the adapter, pager and tab layout exist.
        /// </summary>
        protected abstract void SetupToolbar();

        #endregion

        #region PROPERTIES

        public new AbstractDetailViewModel ViewModel
        {
            get => (AbstractDetailViewModel)base.ViewModel;
            set => base.ViewModel = value;
        }

        #endregion

        #region BaseHostSupportFragment

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            var view = this.BindingInflate(Resource.Layout.DetailViewPage, container, false);

            SetupUi(view);

            return view;
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);

            // Bindings are applied after the view has been created, so _viewPager is already set
            // when the bound action first runs.
            SetupBindings();
        }

        public override void OnViewStateRestored(Bundle savedInstanceState)
        {
            base.OnViewStateRestored(savedInstanceState);

            // By now SetupWithViewPager has created one tab per adapter page, so custom tab views
            // can be attached. This runs on every view state restore and replaces any earlier
            // custom views.
            PopulateTabLayoutMenuItems();
        }

        public override void OnStart()
        {
            base.OnStart();

            // The listener is attached only between OnStart and OnStop, so tab selections while
            // the fragment is stopped do not reach the view model.
            _tabLayout.AddOnTabSelectedListener(this);
        }

        public override void OnStop()
        {
            base.OnStop();

            _tabLayout.RemoveOnTabSelectedListener(this);
        }

        public override void ShowRequestImmediately(MvxViewModelRequest request, Fragment fragment)
        {
            _adapter.AddPageForRequest(request, fragment);
        }

        #endregion

        #region PRIVATE

        private void SetupUi(View view)
        {
            SetupToolbar();

            // Order matters: the pager needs the adapter, and the tab layout needs the pager.
            SetupAdapter();
            SetupViewPager(view);
            SetupTabLayout(view);
        }

        private void SetupAdapter()
        {
            _adapter = new NMRequestBasedSupportFragmentPagerAdapter(this.ChildFragmentManager);
        }

        private void SetupViewPager(View view)
        {
            _viewPager = view.FindViewById<ViewPager>(Resource.Id.viewPager_viewPager);

            _viewPager.Adapter = _adapter;

            _viewPager.PageScrolled += OnViewPagerPageScrolled;
            _viewPager.PageScrollStateChanged += OnViewPagerPageScrollStateChanged;
            
            // Up to eight pages on each side of the current page are kept alive, so their
            // fragments survive tab switches.
            _viewPager.OffscreenPageLimit = 8;
        }

        private void SetupTabLayout(View view)
        {
            _tabLayout = view.FindViewById<TabLayout>(Resource.Id.viewPager_tabLayout);

            // Creates the tabs from the adapter's pages and keeps tab selection and pager position
            // in sync.
            _tabLayout.SetupWithViewPager(_viewPager);
        }

        private void SetupBindings()
        {
            var set = this.CreateBindingSet<AbstractDetailView, AbstractDetailViewModel>();
            // The view model's index reaches this action through the "Object" target property.
            // Values that are not int are ignored, and the pager change is animated.
            set.Bind<Action<object>>((obj) =>
            {
                if (obj is int index)
                {
                    _viewPager.SetCurrentItem(index, true);
                }
            })
            .For("Object")
            .To(vm => vm.SelectedEntryCategoryIndex);
            set.Apply();
        }

        private void PopulateTabLayoutMenuItems()
        {
            // Tab i is paired with EntryCategoryBarViewItems[i], so the list needs at least
            // TabCount items, in tab order.
            for (var i = 0; i < _tabLayout.TabCount; i++)
            {
                var linearLayout = (LinearLayout)Android.Views.LayoutInflater.From(this.Context).Inflate(Resource.Layout.DetailViewPageTabLayoutItem, null);
                var titleTextView = linearLayout.FindViewById<TextView>(Resource.Id.detailViewPageTabLayoutItem_titleTextView);
                var iconImageView = linearLayout.FindViewById<ImageView>(Resource.Id.detailViewPageTabLayoutItem_imageView);

                var item = this.ViewModel.EntryCategoryBarViewItems[i];

                var resourceId = GetResourceId(item);
                iconImageView.SetImageResource(resourceId);
                titleTextView.Text = item.Title;
                titleTextView.SetTextColor(item.ColorResource.ToAndroidColor());

                _tabLayout.GetTabAt(i).SetCustomView(linearLayout);
            }
        }

        private int GetResourceId(EntryCategoryBarViewItem item)
        {
            // The drawable is found by the lowercased resource name. GetIdentifier returns 0 when
            // no drawable has that name.
            var res = item.ImageResource.ResourceName.ToLowerInvariant();
            return this.Context.Resources.GetIdentifier(res, "drawable", this.Context.PackageName);
        }

        #endregion

        #region VIEWPAGER EVENTS

        private void OnViewPagerPageScrolled(object sender, ViewPager.PageScrolledEventArgs e)
        {
            // Position is the page at the left edge and PositionOffset is how far it has scrolled.
            // If Position equals CurrentItem, the user is dragging toward the next page (current
            // 2, Position 2, offset 0.3 means page 3 appears). Otherwise the left page is the one
            // appearing (current 2, Position 1 means page 1). Only the first event with a nonzero
            // offset starts a change.
            if (_isChangingPages == false && e.PositionOffset > 0.0f)
            {
                if (_viewPager.CurrentItem == e.Position)
                {
                    BeginPageChange(e.Position + 1);
                }
                else
                {
                    BeginPageChange(e.Position);
                }
            }
        }

        private void OnViewPagerPageScrollStateChanged(object sender, ViewPager.PageScrollStateChangedEventArgs e)
        {
            // Idle marks the end of a swipe, whether it settled on the new page or snapped back.
            if (e.State == ViewPager.ScrollStateIdle)
            {
                EndPageChange();
            }
        }

        #endregion

        #region BEGIN & END PAGE CHANGE

        private void BeginPageChange(int appearingPage)
        {
            _isChangingPages = true;
            _appearingPage = appearingPage;

            // The hint is raised before the page is fully shown, so the page can react as it
            // starts to appear.
            _adapter.GetItem(_appearingPage).UserVisibleHint = true;
        }

        private void EndPageChange()
        {
            if (_isChangingPages)
            {
                _isChangingPages = false;

                // If the swipe snapped back, the appearing page never became current, so its hint
                // is cleared. On success the hint stays true.
                if (_viewPager.CurrentItem != _appearingPage)
                {
                    _adapter.GetItem(_appearingPage).UserVisibleHint = false;
                }
            }
        }

        #endregion

        #region TabLayout.IOnTabSelectedListener

        public void OnTabReselected(TabLayout.Tab tab)
        {
        }

        public void OnTabUnselected(TabLayout.Tab tab)
        {
        }

        void TabLayout.IOnTabSelectedListener.OnTabSelected(TabLayout.Tab tab)
        {
            // The index comes from the tab layout's selected position, not from the tab argument.
            // The command runs only if one is set.
            var index = _tabLayout.SelectedTabPosition;
            this.ViewModel.TabSelectedCommand?.Execute(index);
        }

        #endregion
    }

    /// <summary>
    /// Only narrows ViewModel to the concrete view model type; the base class keeps all tab and
    /// pager behaviour.
    /// </summary>
    public abstract class AbstractDetailView<TViewModel> : AbstractDetailView, TabLayout.IOnTabSelectedListener where TViewModel : AbstractDetailViewModel
    {
        #region PROPERTIES

        public new TViewModel ViewModel
        {
            get => (TViewModel)base.ViewModel;
            set => base.ViewModel = value;
        }

        #endregion
    }
}
