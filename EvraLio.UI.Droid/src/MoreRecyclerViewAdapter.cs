/*
 * Picks the layout for each row of the "more" list: two-button items get their own layout, and
 * every other item gets the standard one.
 */
using Android.Content;
using Android.Runtime;
using Android.Views;
using QuasaDex.Core.Droid;
using EvraLio.Core;

namespace EvraLio.UI.Droid
{
    public class MoreRecyclerViewAdapter : NMBaseRecyclerViewAdapter
    {
        protected override int GetItemViewTypeForSectionAndRow(int section, int row)
        {
            if (GetItemForSectionAndRow(section, row) is MoreTwoOptionsViewItem)
            {
                return Resource.Layout.list_item_more_two_buttons;
            }

            return Resource.Layout.list_item_more;
        }
    }
}
