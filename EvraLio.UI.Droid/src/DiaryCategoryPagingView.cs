/*
 * Hosts the paged diary category screen. It claims only requests whose view model type is exactly
 * DiaryCategoryViewModel, titles the toolbar with the Change string and passes back presses to the
 * page currently shown.
 */
using System;
using AchievementsViewModel = EvraLio.Core.AchievementsViewModel;
using EvraLio.Core;
using AndroidX.Fragment.App;
using FragmentTransaction = AndroidX.Fragment.App.FragmentTransaction;

using MvvmCross.Core.ViewModels;
using Android.Net;
using QuasaDex.Resources.App.UI.Droid;

namespace EvraLio.UI.Droid
{
    public class DiaryCategoryPagingView : AbstractDetailView<DiaryCategoryPagingViewModel>
    {
        public override bool CanShowRequest(MvxViewModelRequest request)
        {
            return request.ViewModelType == typeof(DiaryCategoryViewModel);
        }

        protected override void SetupToolbar()
        {
            Title = Resources.GetString(Resource.String.Change);
        }

		public override bool OnHandleBackPress()
		{
            // A page implementing IBackPressHandlingFragment decides alone; the base handling runs
            // only for pages that don't.
            if (_adapter.GetItem(_viewPager.CurrentItem) is IBackPressHandlingFragment backPressHandlingFragment)
                return backPressHandlingFragment.OnHandleBackPress();

		    return base.OnHandleBackPress();
		}
	}
}
