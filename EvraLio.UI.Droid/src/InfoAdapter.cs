/*
 * Sectioned RecyclerView adapter that picks each entry's view type from the runtime type of its
 * view item, using the layout resource id itself as the view type. Headers and rows are checked
 * separately; an item of any other type yields -23.
 */
using MvvmCross.Binding.BindingContext;
using EvraLio.Core;
using QuasaDex.Core.Droid;

namespace EvraLio.UI.Droid
{
    public class InfoAdapter : NMSectionedRecyclerViewAdapter<QuasaDex.Core.Core.NMListSectionViewItem<BaseViewItem, HeaderViewItem>>
    {
        protected override int GetItemViewTypeForSectionHeader(int section)
        {
            object item = GetItemForSectionHeader(section);
            if (item is MedicationAnalysisDetailHeaderViewItem)
            {
                return Resource.Layout.v_frame_medication_analysis_detail_row;
            }
            else if (item is TitleTextIconHeaderViewItem)
            {
                return Resource.Layout.v_frame_title_text_icon_row;
            }
            else if (item is HeadacheAnalysisDetailHeaderViewItem)
            {
                return Resource.Layout.v_analysis_header_row;
            }

            // -23 marks a header of none of the types above; rows use the same marker.
            return -23;
        }

        protected override int GetItemViewTypeForSectionAndRow(int section, int row) 
        {
            // Only text items and headache category items have row layouts; header item types
            // placed in a row fall through to -23.
            object item = GetItemForSectionAndRow(section, row);
            if (item is TextViewItem)
            {
                return Resource.Layout.v_frame_text_row;
            } else if (item is HeadacheAnalysisDetailViewItem)
            {
                return Resource.Layout.v_analysis_category_row;
            }

            return -23;
        }
    }
}
