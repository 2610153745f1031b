/*
 * Fragment for a RelaxationExerciseViewModel that inflates its layout through MvvmCross binding,
 * so the layout's bindings attach to the view model. It also sets the screen title from the view
 * model.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using EvraLio.Core;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platform;
using MvvmCross.Plugins.Color.Droid;
using MvvmCross.Core;
using AndroidX.Fragment.App;

namespace EvraLio.UI.Droid
{
    public class RelaxationExerciseView : BaseSupportFragment<RelaxationExerciseViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            var view = this.BindingInflate(Resource.Layout.v_fragment_relaxation_exercise, container, false);
            SetupUi(view);

            return view;
        }

        private void SetupUi(View view)
        {
            SetupToolbarTitle();
        }

        private void SetupToolbarTitle()
        {
            // Unlike InfoView, the title is assigned even when it is null or empty.
            Title = this.ViewModel.Title;
        }
    }
}
