/*
 * Sectioned adapter for the headache entry list, using layout resource ids as view types. Every
 * section gets the headache header and the general footer. Each row's layout is chosen from the
 * runtime type of its view item.
 */
using MvvmCross.Binding.Droid.BindingContext;
using QuasaDex.Core.Core;
using QuasaDex.Core.Droid;
using EvraLio.Core;
using Android.Views;

namespace EvraLio.UI.Droid
{
    #region HeadacheAdapter
    public class HeadacheAdapter : NMSectionedRecyclerViewAdapter<NMSectionViewItem<BaseViewItem, CategoryDateHeaderViewItem, OkayButtonViewItem>>
    {
        #region Methods
        protected override int GetItemViewTypeForSectionHeader(int section)
        {
            return Resource.Layout.HeadacheHeaderItemView;
        }

        protected override int GetItemViewTypeForSectionAndRow(int section, int row)
        {
            var viewItem = GetItemForSectionAndRow(section, row);

            // The type checks run in this order, so an item that matches more than one type gets
            // the first matching layout.
            if (viewItem is YesNoQuestionViewItem)
            {
                return Resource.Layout.YesNoQuestionItemView;
            }
            else if (viewItem is FromToDatePickerViewItem)
            {
                return Resource.Layout.FromToDatePickerItemView;
            }
            else if (viewItem is RangeQuestionViewItem)
            {
                return Resource.Layout.RangeQuestionItemView;
            }
            else if (viewItem is SingleChoiceQuestionViewItem)
            {
                return Resource.Layout.SingleChoiceQuestionItemView;
            }

            // An item that is none of the four question types gets -23, which is not one of the
            // layout ids above.
            return -23;
        }

        protected override int GetItemViewTypeForSectionFooter(int section)
        {
            return Resource.Layout.GeneralFooterView;
        }
        #endregion
    }
    #endregion
}
