/*
 * Builds the analysis screen once from OnCreateView: it inflates the bound layout, sets the
 * fragment title from the view model, fixes the background image height and attaches a sectioned
 * list adapter. The list's drop shadow decoration asks a static predicate for each child, and the
 * predicate asks the adapter which section and row that child belongs to.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V7.RecyclerView;
using QuasaDex.Core.Droid;
using EvraLio.Core;
using EvraLio.UI.Droid.Classes.Views.Adapters;

namespace EvraLio.UI.Droid
{
    /// <summary>
    /// Analysis list screen with a 316 dp background image and a sectioned list.
    /// </summary>
    public class AnalysisView : BaseSupportFragment<AnalysisViewModel>
    {
        #region Fragment lifecycle overrides

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            var view = this.BindingInflate(Resource.Layout.AnalysisView, container, false);

            SetupUi(view);

            return view;
        }

        #endregion

        #region PRIVATE

        private void SetupUi(View view)
        {
            // The view model is read here, so it must already be attached when the view is
            // created.
            SetupToolbarTitle();
            SetBackgroundImageHeight(view);
            SetupRecyclerView(view);
        }

        private void SetupToolbarTitle()
        {
            this.Title = this.ViewModel.Title;
        }
        
        private void SetBackgroundImageHeight(View view)
        {
            var imageView = view.FindViewById<ImageView>(Resource.Id.analysisView_backgroundImageView);

            imageView.LayoutParameters.Height = DimensionUtils.DpToPx(316);
        }
        
        private void SetupRecyclerView(View view)
        {
            // The binding context stays pushed only while the adapter is built, so the adapter can
            // bind to this fragment's view model.
            using (new MvxBindingContextStackRegistration<IMvxAndroidBindingContext>(this.BindingContext as IMvxAndroidBindingContext))
            {
                var recyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.analysisView_recyclerView);

                // The predicate is called per child, so the shadow can be drawn for some rows and
                // not others.
                recyclerView.AddItemDecoration(new DropShadowItemDecoration(ShouldDrawDecorationForChild));

                recyclerView.Adapter = new AnalysisAdapter(this.Activity);
            }
        }

        /// <summary>
        /// Draws the drop shadow only for rows of section 3, leaving out its header and footer.
        /// </summary>
        private static bool ShouldDrawDecorationForChild(RecyclerView parent, Android.Views.View child)
        {
            var adapter = parent.GetAdapter() as AnalysisAdapter;
            var adapterPosition = parent.GetChildAdapterPosition(child);
            var exists = adapter.TryGetSectionAndRowForAdapterPosition(
                adapterPosition,
                out var sectionIndex,
                out var isSectionHeader,
                out var rowIndex,
                out var isSectionHeaderOrFooter);

            // The lookup result gates everything, so a position the adapter cannot map draws no
            // shadow. For example, a plain row in section 3 returns true, while that section's
            // header, any footer, or any row of section 2 returns false.
            return (exists && sectionIndex == 3 && (isSectionHeader == false && isSectionHeaderOrFooter == false));
        }

        #endregion
    }
}
