/*
 * Fragment base for share screens: it inflates the bound ShareView layout and shows the view
 * model's title; two screens reuse it with their own view models.
 */
using Android.OS;
using Android.Views;
using MvvmCross.Binding.Droid.BindingContext;
using EvraLio.Core;

namespace EvraLio.UI.Droid
{
    public abstract class ShareView<TViewModel> : BaseSupportFragment<TViewModel> where TViewModel : BaseViewModel
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            Title = ViewModel.Title;
            // Inflates without attaching to the container, because the fragment manager attaches
            // the returned view.
            return this.BindingInflate(Resource.Layout.ShareView, container, false);
        }
    }

    public class DoctorsReportView : ShareView<DoctorsReportViewModel> { }

    public class DatabaseExportView : ShareView<DatabaseExportViewModel> { }
}
