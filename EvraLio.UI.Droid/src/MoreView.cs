/*
 * Shows the "more" screen as a bound recycler list rendered by MoreRecyclerViewAdapter, taking the
 * fragment title from the view model. Setup runs inside OnCreateView, after the layout has been
 * inflated with bindings.
 */
using Android.Runtime;
using Android.Views;
using AndroidX.AppCompat.App;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V7.RecyclerView;
using EvraLio.Core;

namespace EvraLio.UI.Droid
{
    public class MoreView : BaseSupportFragment<MoreViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            var view = this.BindingInflate(Resource.Layout.fragment_more, container, false);
            SetupUi(view);

            return view;
        }

        private void SetupUi(View view)
        {
            // Reads ViewModel.Title, so the view model must already be attached when OnCreateView
            // runs.
            SetupToolbarTitle();
            SetupRecyclerView(view);
        }

        private void SetupToolbarTitle()
        {
            Title = ViewModel.Title;
        }

        private void SetupRecyclerView(View view)
        {
            // The adapter is created while the fragment's binding context is on the stack, so its
            // rows bind against that context.
            using (new MvxBindingContextStackRegistration<IMvxAndroidBindingContext>(BindingContext as IMvxAndroidBindingContext))
            {
                var recyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.recyclerview);
                recyclerView.Adapter = new MoreRecyclerViewAdapter();
            }
        }
    }
}
