/*
 * Hosts the analysis detail pages for physicians in a detail fragment typed to
 * AnalysisDetailViewModel, and sets the support toolbar title and its up arrow from one string
 * resource.
 */
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.AppCompat.App;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Core.ViewModels;
using EvraLio.Core;

namespace EvraLio.UI.Droid
{
    public class AnalysisDetailView : AbstractDetailView<AnalysisDetailViewModel>
    {
        /// <summary>
        /// Accepts any request whose view model type is AbstractAnalysisDetailPageViewModel or
        /// derives from it, so every analysis detail page is routed to this view.
        /// </summary>
        public override bool CanShowRequest(MvxViewModelRequest request)
        {
            return typeof(AbstractAnalysisDetailPageViewModel).IsAssignableFrom(request.ViewModelType);
        }

        protected override void SetupToolbar()
        {
            var supportActionBar = ((AppCompatActivity) Activity).SupportActionBar;

            supportActionBar.SetTitle(Resource.String.for_physicians_painki_title);
            supportActionBar.SetDisplayHomeAsUpEnabled(true);

            // The fragment's own Title is set from the same resource as the toolbar title, so both
            // always show the same text.
            Title = Resources.GetString(Resource.String.for_physicians_painki_title);
        }
    }
}
