using Android.OS;
using Android.Views;
using MvvmCross.Binding.Droid.BindingContext;
using EvraLio.Core;

namespace EvraLio.UI.Droid
{
    public class DoctorsReportView : BeltaRex<DoctorsReportViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            var view = this.BindingInflate(Resource.Layout.DoctorsReportView, container, false);
            Title = ViewModel.Title;
            return view;
        }
    }
}
