// Part of the MvvmCross replacement: Android views with a binding context, and the fragment.
using Android.OS;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Platform.Droid.Views;
using Fragment = AndroidX.Fragment.App.Fragment;

namespace MvvmCross.Droid.Views
{
    public interface IMvxAndroidView : IMvxBindingContextOwner
    {
        object DataContext { get; set; }

        IMvxViewModel ViewModel { get; set; }
    }

    // A fragment whose view model is its DataContext; OnCreateView gives its binding context the inflater.
    public class MvxFragment : Fragment, IMvxAndroidView
    {
        public MvxFragment()
        {
            BindingContext = new MvxAndroidBindingContext(null, null);
        }

        public IMvxBindingContext BindingContext { get; set; }

        public object DataContext
        {
            get => BindingContext.DataContext;
            set => BindingContext.DataContext = value;
        }

        public IMvxViewModel ViewModel
        {
            get => DataContext as IMvxViewModel;
            set => DataContext = value;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            ((IMvxAndroidBindingContext)BindingContext).LayoutInflaterHolder = new MvxSimpleLayoutInflaterHolder(inflater);
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            if (ViewModel != null)
                Mvx.Resolve<IMvxMultipleViewModelCache>().Cache(ViewModel);
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();
            this.ClearAllBindings();
        }
    }
}
