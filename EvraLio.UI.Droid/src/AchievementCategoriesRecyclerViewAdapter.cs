/*
 * Recycler adapter for achievement categories. Every row, whatever its section or index, uses the
 * achievement row layout. When a holder view is inflated for that layout, its outline clipping is
 * turned on and its nested stickers list gets a grid layout.
 */
using Android.Views;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V7.RecyclerView;
using QuasaDex.Core.Droid;

namespace EvraLio.UI.Droid
{
    #region AchievementCategoriesRecyclerViewAdapter
    public class AchievementCategoriesRecyclerViewAdapter : NMBaseRecyclerViewAdapter
    {
        #region Overrides
        protected override int GetItemViewTypeForSectionAndRow(int section, int row)
        {
            return Resource.Layout.AchievementRowItemView;
        }

        protected override View InflateViewForHolder(ViewGroup parent, int viewType, IMvxAndroidBindingContext bindingContext)
        {
            View view = base.InflateViewForHolder(parent, viewType, bindingContext);

            if (viewType == Resource.Layout.AchievementRowItemView)
            {
                view.ClipToOutline = true;
                // The grid is set up once per inflated holder, so recycled rows keep it. It has
                // four columns, runs vertically and is not reversed.
                view.FindViewById<MvxRecyclerView>(UI.Resource.Id.AchievementRowItemView_StickersMvxRecyclerView)
                    .SetLayoutManager(new GridLayoutManager(view.Context, 4, GridLayoutManager.Vertical, false));
            }

            return view;
        }
        #endregion
    }
    #endregion
}
