/*
 * Headache entry screen. OnCreateView lets the base class bind the info menu, inflates the layout
 * with bindings, and sets the title from the view model. It then sets up the list with a
 * drop-shadow decoration and a HeadacheAdapter while the fragment's binding context is on the
 * stack.
 */
using Android.OS;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V7.RecyclerView;
using QuasaDex.Core.Droid;
using EvraLio.Core;
using AndroidX.RecyclerView.Widget;

namespace EvraLio.UI.Droid
{
    #region HeadacheView
    public class HeadacheView : BaseSupportFragment<HeadacheViewModel>
    {
        #region Overrides
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            View view = this.BindingInflate(Resource.Layout.HeadacheView, container, false);

            SetupUi(view);

            return view;
        }
        #endregion

        #region Setup
        void SetupUi(View view)
        {
            SetupToolbarTitle();
            SetupRecyclerView(view);
        }

        void SetupToolbarTitle()
        {
            // Setting Title pushes it to the toolbar and lets the base class reapply it on resume
            // and when the fragment is shown.
            this.Title = ViewModel.Title;
        }

        void SetupRecyclerView(View view)
        {
            // The adapter is created inside the registration so that its rows bind against this
            // fragment's context.
            using (new MvxBindingContextStackRegistration<IMvxAndroidBindingContext>(this.BindingContext as IMvxAndroidBindingContext))
            {
                MvxRecyclerView recyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.HeadacheView_MvxRecyclerView);
                recyclerView.AddItemDecoration(new DropShadowItemDecoration(true));
                recyclerView.Adapter = new HeadacheAdapter();
            }
        }
        #endregion
    }
    #endregion
}
