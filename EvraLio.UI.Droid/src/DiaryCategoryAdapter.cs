/*
 * Maps each diary category list entry to the layout resource that renders it, with one layout for
 * every section header and one for an okay-button footer.
 */
using Android.Runtime;
using QuasaDex.Core.Core;
using QuasaDex.Core.Droid;
using EvraLio.Core;

namespace EvraLio.UI.Droid
{
    public class DiaryCategoryAdapter : NMSectionedRecyclerViewAdapter<NMSectionViewItem<BaseViewItem, CategoryDateHeaderViewItem, OkayButtonViewItem>>
    {
        /// <summary>
        /// Every section header uses the same layout, whatever the section holds.
        /// </summary>
        protected override int GetItemViewTypeForSectionHeader(int section)
        {
            return Resource.Layout.list_item_category_date_header;
        }

        /// <summary>
        /// The layout resource id is returned as the view type, and the checks run in order, so an
        /// item that matches several of these types gets the layout of the first check it passes.
        /// </summary>
        protected override int GetItemViewTypeForSectionAndRow(int section, int row)
        {
            var item = GetItemForSectionAndRow(section, row);
            if (item is YesNoQuestionViewItem)
            {
                return Resource.Layout.list_item_yes_no_entry;
            }
            if (item is QuestionWithOptionsSliderViewItem)
            {
                return Resource.Layout.list_item_slider_options_entry;
            }
            if (item is RangeQuestionViewItem)
            {
                return Resource.Layout.list_item_range_entry;
            }
            if (item is FromToDatePickerViewItem)
            {
                return Resource.Layout.list_item_duration_entry;
            }
            if (item is TextEntryViewItem)
            {
                return Resource.Layout.list_item_text_entry;
            }
            if (item is EmptyStatusTextViewItem)
            {
                return Resource.Layout.list_item_empty_status_text;
            }
            if (item is TextAndDatePickerViewItem)
            {
                return Resource.Layout.list_item_text_and_date_picker_entry;
            }

            if (item is OkayButtonViewItem)
                return Resource.Layout.list_item_okay_button;

            if (item is MedicationEntryViewItem)
                return Resource.Layout.list_item_entry_medication;

            if (item is MedicationNamesViewItem)
                return Resource.Layout.list_item_medication_names;

            // An item that matches none of the checks above falls through to -23 instead of a
            // layout id.
            return -23;
        }

        /// <summary>
        /// A footer gets the okay-button layout only when the section's footer item is an
        /// OkayButtonViewItem, and -23 otherwise.
        /// </summary>
        protected override int GetItemViewTypeForSectionFooter(int section)
        {
            var item = GetItemForSectionFooter(section);
            if (item is OkayButtonViewItem)
                return Resource.Layout.list_item_okay_button;

            return -23;
        }
    }
}
