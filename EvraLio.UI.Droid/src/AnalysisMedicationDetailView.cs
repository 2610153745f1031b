/*
 * Medication analysis detail screen. It inflates its layout with bindings and writes the view
 * model's title straight onto the activity's support action bar. Its list is bound to an
 * InfoAdapter that is created while the fragment's binding context is on the stack.
 */
using Android.OS;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V7.RecyclerView;
using EvraLio.Core;
using AndroidX.AppCompat.App;

namespace EvraLio.UI.Droid
{
    #region AnalysisMedicationDetailView
    public class AnalysisMedicationDetailView : BaseSupportFragment<MedicationAnalysisDetailViewModel>
    {
        #region Overrides
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            View view = this.BindingInflate(Resource.Layout.AnalysisMedicationDetailView, container, false);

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

        /// <summary>
        /// The title goes directly to the action bar rather than through Title, so
        /// BaseSupportFragment's OnResume and OnShown do not reapply it. The host activity must be
        /// an AppCompatActivity that has a support action bar.
        /// </summary>
        void SetupToolbarTitle()
        {
            ((AppCompatActivity)Activity).SupportActionBar.Title = ViewModel.Title;
        }

        void SetupRecyclerView(View view)
        {
            // The adapter is created inside this registration so that it binds its rows against
            // this fragment's binding context.
            using (new MvxBindingContextStackRegistration<IMvxAndroidBindingContext>(this.BindingContext as IMvxAndroidBindingContext))
            {
                MvxRecyclerView recyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.AnalysisMedicationDetailView_MvxRecyclerView);
                recyclerView.Adapter = new InfoAdapter();
            }
        }
        #endregion
    }
    #endregion
}
