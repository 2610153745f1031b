/*
 * Fragment for the reminders page view model. It inflates the reminders layout with bindings, then
 * gives its recycler view a drop-shadow decoration and the sectioned reminders adapter.
 */
using Android.OS;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V7.RecyclerView;
using QuasaDex.Misc.Core;
using QuasaDex.Misc.Droid;
using EvraLio.Core;

namespace EvraLio.UI.Droid
{
    public class RemindersPageView : BaseSupportFragment<RemindersPageViewModel>
    {
        #region Abstract method implementations

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The base result is discarded; the returned view comes from BindingInflate so its
            // bindings use this fragment's context.
            base.OnCreateView(inflater, container, savedInstanceState);

            // Passing false for attachToRoot leaves adding the view to the container to the
            // fragment machinery.
            var view = this.BindingInflate(Resource.Layout.remindersview, container, false);
            SetupUi(view);
            return view;
        }

        #endregion

        #region Implementation

        private void SetupUi(View view)
        {
            SetupRecyclerView(view);
        }

        private void SetupRecyclerView(View view)
        {
            // The fragment's binding context is pushed while the adapter is created, so bindings
            // made inside resolve against it; disposing the registration pops it.
            using (new MvxBindingContextStackRegistration<IMvxAndroidBindingContext>(BindingContext as IMvxAndroidBindingContext))
            {
                var recyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.RemindersRecyclerView);
                recyclerView.AddItemDecoration(new DropShadowItemDecoration());

                recyclerView.Adapter = new RemindersPageAdapter();
            }
        }

        #endregion
    }
}
