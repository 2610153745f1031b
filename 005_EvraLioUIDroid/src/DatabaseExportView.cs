using Android.OS;
using Android.Views;
using MvvmCross.Binding.Droid.BindingContext;
using EvraLio.Core;

namespace EvraLio.UI.Droid
{
    public class DatabaseExportView : BeltaRex<DatabaseExportViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            var view = this.BindingInflate(Resource.Layout.DatabaseExportView, container, false);
            Title = ViewModel.Title;
            return view;
        }
    }
}
