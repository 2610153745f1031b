using Android.Content;
using EvraLio.Core;
using QuasaDex.Core.Droid;

namespace EvraLio.UI.Droid.Classes.Views.Adapters
{
    #region AnalysisAdapter
    /// <summary>
    /// The analysis overview's sections; layout ids serve as view types.
    /// </summary>
    public class AnalysisAdapter : NMBaseRecyclerViewAdapter
    {
        public AnalysisAdapter(Context context)
        {
        }

        protected override int GetItemViewTypeForSectionHeader(int section)
        {
            return Resource.Layout.AnalysisCategorySectionHeaderView;
        }

        protected override int GetItemViewTypeForSectionAndRow(int section, int row)
        {
            return GetItemForSectionAndRow(section, row) is TextViewItem ? Resource.Layout.v_frame_text_row : Resource.Layout.AnalysisCategoryOverviewMedicationView;
        }
    }
    #endregion

    #region AnalysisDetailPageAdapter
    /// <summary>
    /// The rows of an analysis detail page, laid out as the overview's.
    /// </summary>
    public class AnalysisDetailPageAdapter : AnalysisAdapter
    {
        public AnalysisDetailPageAdapter() : base(null)
        {
        }
    }
    #endregion
}
