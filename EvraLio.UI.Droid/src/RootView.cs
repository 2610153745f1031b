/*
 * Hosts the app's main navigation: fragments for view models sit on a navigation stack in the
 * content frame, under a toolbar and above a bottom navigation bar. MvvmCross first asks
 * CanShowRequest, then ShowRequestImmediately pushes the fragment in one transaction, clearing the
 * stack for tab roots and dropping the quick test when info follows it. Back, up and
 * CloseViewModel pop the stack, and each stack change refreshes the menu and up arrow. All of this
 * goes through _navigationStack, which exists only after OnCreate has run SetupUi.
 */
using System.Collections.Generic;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using Android.App;
using Android.OS;
using Android.Util;
using Android.Views;
using MvvmCross.Core.ViewModels;
using QuasaDex.Core.Droid;
using Android.Content.PM;
using EvraLio.Core;
using FragmentTransaction = AndroidX.Fragment.App.FragmentTransaction;
using MvvmCross.Droid.Views;
using MvvmCross.Platform;
using QuasaDex.Notifications.Droid;
using QuasaDex.Core.Core;
using AchievementsViewModel = EvraLio.Core.AchievementsViewModel;
using Google.Android.Material.BottomNavigation;
using Google.Android.Material.Navigation;
using System;

namespace EvraLio.UI.Droid
{
    [Activity(Theme = "@style/Theme.EvraLio", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class RootView : NMAppCompatActivity<RootViewModel>, IToolbarProvidingActivity, BottomNavigationView.IOnNavigationItemSelectedListener
    { 
		/// <summary>
		/// Created in SetupNavigationStack; the other members dereference it, so each relies on
		/// OnCreate having run first.
		/// </summary>
		private NMNavigationStack _navigationStack;
		/// <summary>
		/// Showing any of these clears the stack first, so the requested screen becomes the new
		/// root; the comparison is by exact type.
		/// </summary>
		private readonly IList<System.Type> TabRootViewModels = new List<System.Type>{
			typeof(AnalysisViewModel),
			typeof(DiaryViewModel),
			typeof(HeadacheViewModel),
			typeof(EvraLio.Core.AchievementsViewModel),
			typeof(MoreViewModel),
		};

		/// <summary>
		/// CanShowRequest matches these with IsAssignableFrom, so subclasses count. This is how
		/// concrete daily analysis view models get through via
		/// AbstractAnalysisCategoryDailyViewModel.
		/// </summary>
		private readonly IList<System.Type> SupportedViewModels = new List<System.Type>
		{
			typeof(AnalysisViewModel),
			typeof(DiaryViewModel),
			typeof(HeadacheViewModel),
			typeof(EvraLio.Core.AchievementsViewModel),
			typeof(MoreViewModel),
			typeof(InfoViewModel),
			typeof(AnalysisDetailViewModel),
			typeof(AbstractAnalysisCategoryDailyViewModel),
			typeof(MedicationAnalysisDetailViewModel),
			typeof(HeadacheAnalysisDetailViewModel),
			typeof(DiaryCategoryPagingViewModel),
			typeof(RemindersViewModel),
			typeof(RelaxationExerciseViewModel),
			typeof(QuickTestViewModel),
			typeof(DoctorsReportViewModel),
			typeof(DatabaseExportViewModel),
			typeof(MedicalDisclaimerViewModel),
			typeof(DebugViewModel),
		};

		#region --- Android Stuff -----------------------------------------------------
		protected override void OnCreate(Bundle bundle)
		{
            base.OnCreate(bundle);
            // The layout has to be set before SetupUi, which looks up the toolbar, padding view
            // and bottom navigation in it.
            SetContentView(Resource.Layout.RootView);
			SetupUi();
		}

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    // With only the root fragment left, up does nothing but still reports the item
                    // as handled.
                    if (_navigationStack.Count > 1)
                        _navigationStack.PopFragment(null, true);
                    return true;
                default:
                    return base.OnOptionsItemSelected(item);
            }
        }


        public override void OnBackPressed()
        {
            bool handled = false;

            // A fragment that handles the press ends it here. Otherwise one fragment is popped,
            // and the activity's default back behaviour runs only when the root alone remains.
            if (_navigationStack.CurrentFragment is IBackPressHandlingFragment backPressHandlingFragment)
            {
                handled = backPressHandlingFragment.OnHandleBackPress();
            }

            if (handled)
                return;

            if (_navigationStack.Count > 1)
            {
                _navigationStack.PopFragment(null, true);
            }
            else
            {
                base.OnBackPressed();
            }
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            _navigationStack.OnSaveInstanceState(outState);
            base.OnSaveInstanceState(outState);
        }

        protected override void OnRestoreInstanceState(Bundle savedInstanceState)
        {
            base.OnRestoreInstanceState(savedInstanceState);
            _navigationStack.OnRestoreSavedInstanceState(savedInstanceState);
        }

        #endregion

        #region implemented abstract members of MvxAndroidView

        public override bool CanShowRequest(MvxViewModelRequest request)
        {
			foreach (var viewModelType in SupportedViewModels)
			{
                if (viewModelType.IsAssignableFrom(request.ViewModelType))
                    return true;
			}
            return false;
        }

        public override void ShowRequestImmediately(MvxViewModelRequest request, AndroidX.Fragment.App.Fragment fragment)
        {
            var currentFragment = _navigationStack.CurrentFragment as NMSupportFragment;
            // A request for the view model type already on top is ignored, so tapping the tab
            // whose screen is on top pushes no duplicate.
            if (currentFragment != null && currentFragment.ViewModel.GetType() == request.ViewModelType)
                return;

            // Clear, optional pop and push share one transaction that is committed once, so the
            // switch happens as a single step.
            FragmentTransaction transition = SupportFragmentManager.BeginTransaction();
            if (ShouldClearNavigationStackBeforeShowingRequest(request))
            {
                _navigationStack.Clear(transition);
            }

            if (ShouldPopFragmentBeforeShowingRequest(request))
            {
                _navigationStack.PopFragment(transition, true);
            }

            _navigationStack.PushFragment(fragment, transition, true);

            transition.Commit();

        }

        public override bool CanCloseViewModel(IMvxViewModel viewModel)
		{
            // Closing is allowed only for the view model on top, and only if a pop would keep the
            // root. With no current fragment, the null-conditional chain yields null and the
            // result is false.
            return (_navigationStack.CurrentFragment as NMSupportFragment)?.ViewModel?.GetType() == viewModel.GetType()
                && _navigationStack.CanPopFragmentKeepingRootFragment;
        }

		public override void CloseViewModel(IMvxViewModel viewModel)
		{
			_navigationStack.PopFragment(null, true);
		}

        #endregion

        bool ShouldClearNavigationStackBeforeShowingRequest(MvxViewModelRequest request)
		{
			return TabRootViewModels.Contains(request.ViewModelType);
		}

		bool ShouldPopFragmentBeforeShowingRequest(MvxViewModelRequest request)
		{
			// When info is requested while the quick test is on top, the quick test is popped so
			// info replaces it instead of stacking above it.
			return (_navigationStack.CurrentFragment as NMSupportFragment)?.ViewModel?.GetType() == typeof(QuickTestViewModel) && request.ViewModelType == typeof(InfoViewModel);
		}

		void OnNavigationStackChanged(object sender, System.EventArgs e)
		{
			// Refreshes the options menu for the new top fragment. The up arrow shows only when
			// there is a fragment to go back to, e.g. Count 2 shows it and Count 1 hides it.
			InvalidateOptionsMenu();
			var isUpEnabled = _navigationStack.Count > 1;
			SupportActionBar.SetDisplayHomeAsUpEnabled(isUpEnabled);
		}

		#region --- UI stuff ---------------------------------------------------------
		private void SetupUi()
		{
			SetupSupportActionBar();
            SetStatusbarHeight();
            SetupNavigationStack();
            SetupBottomNavigation();
        }

		private void SetupSupportActionBar()
		{
            SetSupportActionBar(FindViewById<Toolbar>(Resource.Id.toolbar));
        }

        private void SetStatusbarHeight()
        {
			// An id of 0 means the platform dimension was not found, and the padding view keeps
			// its layout height.
			int resourceId = Resources.GetIdentifier("status_bar_height", "dimen", "android");
			if (resourceId > 0)
			{ 
                var paddingView = FindViewById<View>(Resource.Id.paddingView);
                paddingView.LayoutParameters.Height = Resources.GetDimensionPixelSize(resourceId);
            }
        }

		private void SetupNavigationStack()
		{
			_navigationStack = new NMNavigationStack(SupportFragmentManager, Resource.Id.contentFrame, NMNavigationStackMode.FragmentContainer);
			_navigationStack.NavigationStackChanged += OnNavigationStackChanged;
		}

        private void SetupBottomNavigation()
        {
            var bottomNavigationView = FindViewById<BottomNavigationView>(Resource.Id.bottom_navigation);
            bottomNavigationView.LabelVisibilityMode = NavigationBarView.LabelVisibilityLabeled;
            bottomNavigationView.SetOnNavigationItemSelectedListener(this);
        }

        public void SetToolbarTitle(string title)
		{
			SupportActionBar.Title = title;
		}

        /// <summary>
        /// Each tab id runs the matching show command, which reaches ShowRequestImmediately and
        /// resets the stack to that tab's root. True is returned for every id, the middle button
        /// and unknown ids included.
        /// </summary>
        bool NavigationBarView.IOnItemSelectedListener.OnNavigationItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.home:
                    ViewModel.ShowAnalysisViewModelCommand.Execute();
                    break;
                case Resource.Id.diary:
                    ViewModel.ShowDiaryViewModelCommand.Execute();
                    break;
                case Resource.Id.headache:
                    ViewModel.ShowHeadacheViewModelCommand.Execute();
                    break;
                case Resource.Id.sport:
                    ViewModel.ShowAchievementsViewModelCommand.Execute();
                    break;
                case Resource.Id.more:
                    ViewModel.ShowMoreViewModelCommand.Execute();
                    break;
                case Resource.Id.middle_button:
                    // ignore middle button
                    break;
            }

            return true;
        }
        #endregion
    }
}
