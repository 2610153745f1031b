/*
 * Maps each section header and row of the sectioned reminders list to the layout resource the base
 * adapter uses as its view type and inflates for it.
 */
using QuasaDex.Core.Core;
using QuasaDex.Core.Droid;
using EvraLio.Core;

namespace EvraLio.UI.Droid
{
    public class RemindersPageAdapter : NMSectionedRecyclerViewAdapter<NMListSectionViewItem<ReminderBaseViewItem, TitleTextIconHeaderViewItem>>
    {
        #region Abstract method implementations

        protected override int GetItemViewTypeForSectionHeader(int section)
        {
            switch (GetItemForSectionHeader(section))
            {
                case TitleTextIconHeaderViewItem _:
                    return Resource.Layout.textheaderview;
                default:
                    // Any header that is not a TitleTextIconHeaderViewItem gets -23 instead of a
                    // layout id.
                    return -23;
            }
        }

        protected override int GetItemViewTypeForSectionAndRow(int section, int row)
        {
            var viewItem = GetItemForSectionAndRow(section, row);
            switch (viewItem)
            {
                // Single and recurring reminders are told apart by runtime type and get separate
                // layouts; any other reminder type falls to -23.
                case ReminderSingleViewItem _:
                    return Resource.Layout.remindersingleitemview;
                case ReminderRecurringViewItem _:
                    return Resource.Layout.reminderrecurringitemview;
                default:
                    return -23;
            }
        }

        #endregion
    }
}
