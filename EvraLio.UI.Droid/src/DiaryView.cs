/*
 * Android fragment for the diary tab's root screen, inflating its layout with bindings to the
 * DiaryViewModel and taking its title from it.
 */
using Android.OS;
using Android.Views;
using MvvmCross.Binding.Droid.BindingContext;
using EvraLio.Core;

namespace EvraLio.UI.Droid
{
    #region DiaryView
    /// <summary>
    /// Root screen of the diary tab.
    /// </summary>
    public class DiaryView : BaseSupportFragment<DiaryViewModel>
    {
        #region Overrides
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            // The inflated, bound view is returned in place of whatever the base call produced;
            // attachToRoot is false because the fragment manager adds it to the container.
            View view = this.BindingInflate(Resource.Layout.DiaryView, container, false);

            // ViewModel is set by the time the base call returns, so its title can be copied here.
            Title = ViewModel.Title;

            return view;
        }
        #endregion
    }
    #endregion
}
