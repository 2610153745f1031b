using Android.Content;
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

        protected override int GetItemViewTypeForSectionAndRow(int section, int row)
        {
            // No row type has a layout yet; -23 matches no layout, as in the other adapters.
            return -23;
        }
    }
    #endregion

    #region AnalysisDetailPageAdapter
    /// <summary>
    /// The rows of an analysis detail page; layout ids serve as view types.
    /// </summary>
    public class AnalysisDetailPageAdapter : NMBaseRecyclerViewAdapter
    {
        protected override int GetItemViewTypeForSectionAndRow(int section, int row)
        {
            // No row type has a layout yet; -23 matches no layout, as in the other adapters.
            return -23;
        }
    }
    #endregion
}
