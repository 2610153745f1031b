/*
 * Chooses a view type for each header and row of the sectioned list by item class, using the
 * layout resource id to inflate as the type value. Date headers, note entries and title/text/icon
 * items each get their own layout.
 */
using QuasaDex.Core.Droid;
using QuasaDex.Core.Core;
using EvraLio.Core;
namespace EvraLio.UI.Droid
{
    public class AnalysisCategoryDetailAdapter : NMSectionedRecyclerViewAdapter<NMListSectionViewItem<Core.BaseViewItem, Core.HeaderViewItem>>
    {
        protected override int GetItemViewTypeForSectionHeader(int section)
        {
            var item = this.GetItemForSectionHeader(section);

            if (item is CategoryDateHeaderViewItem)
                return Resource.Layout.AnalysisCategorySectionHeaderView;

            return -23;
        }

        protected override int GetItemViewTypeForSectionAndRow(int section, int row)
        {
            var item = this.GetItemForSectionAndRow(section, row);

            if (item is NoteViewItem)
                return Resource.Layout.AnalysisCategoryNoteEntryView;
            
            if (item is TitleTextIconViewItem)
                return Resource.Layout.AnalysisCategoryOverviewMedicationView;

            // Rows and headers of any other item class share the fallback -23.
            return -23;
        }
    }
}
