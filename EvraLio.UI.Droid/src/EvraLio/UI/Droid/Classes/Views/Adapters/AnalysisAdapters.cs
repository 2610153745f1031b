/*
 * Adapters that map analysis rows to layouts. Section headers share one layout, and each row gets
 * a layout chosen by its item type. A view inflated as an MvxRecyclerView gets a two-column grid.
 */
using Android.Content;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using EvraLio.Core;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V7.RecyclerView;
using QuasaDex.Core.Droid;

namespace EvraLio.UI.Droid.Classes.Views.Adapters
{
    #region AnalysisAdapter
    /// <summary>
    /// The analysis overview's sections; layout ids serve as view types.
    /// </summary>
    public class AnalysisAdapter : NMBaseRecyclerViewAdapter
    {
        /// <summary>
        /// Kept only to build the grid's layout manager in InflateViewForHolder.
        /// </summary>
        private readonly Context _context;

        public AnalysisAdapter(Context context)
        {
            _context = context;
        }

        protected override int GetItemViewTypeForSectionHeader(int section)
        {
            return Resource.Layout.AnalysisCategorySectionHeaderView;
        }

        protected override int GetItemViewTypeForSectionAndRow(int section, int row)
        {
            var item = GetItemForSectionAndRow(section, row);
            if (item is AnalysisCategoriesViewItem)
                return Resource.Layout.AnalysisOverviewCategoriesView;

            // A row that is neither a categories item nor a text item gets the medication layout.
            return item is TextViewItem ? Resource.Layout.v_frame_text_row : Resource.Layout.AnalysisCategoryOverviewMedicationView;
        }

        /// <summary>
        /// The categories are laid out in a grid of two columns.
        /// </summary>
        protected override View InflateViewForHolder(ViewGroup parent, int viewType, IMvxAndroidBindingContext bindingContext)
        {
            var view = base.InflateViewForHolder(parent, viewType, bindingContext);
            if (view is MvxRecyclerView grid)
            {
                // The manager and the decoration are attached each time a grid view is inflated;
                // the spacing is 8 dp converted to pixels, and the decoration is given 2 columns.
                grid.SetLayoutManager(new GridLayoutManager(_context, 2, GridLayoutManager.Vertical, false));
                grid.AddItemDecoration(new AnalysisOverviewCategoryItemDecoration(DimensionUtils.DpToPx(8), 2));
            }

            return view;
        }
    }
    #endregion

    #region AnalysisDetailPageAdapter
    /// <summary>
    /// The rows of an analysis detail page, laid out as the overview's.
    /// </summary>
    public class AnalysisDetailPageAdapter : AnalysisAdapter
    {
        /// <summary>
        /// Passes no context, so the base stores null and hands it to any GridLayoutManager it
        /// builds.
        /// </summary>
        public AnalysisDetailPageAdapter() : base(null)
        {
        }
    }
    #endregion
}
