/*
 * Base fragment for an analysis detail page. It inflates the AnalysisDetailPageView layout through
 * MvvmCross binding, then gives the layout's recycler view a drop-shadow item decoration and an
 * AnalysisDetailPageAdapter. The generic subclass only narrows the ViewModel property to a
 * concrete view model type.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V7.RecyclerView;
using EvraLio.Core;
using EvraLio.UI.Droid.Classes.Views.Adapters;

namespace EvraLio.UI.Droid
{
    public abstract class AbstractAnalysisDetailPageView : BaseSupportFragment<AbstractAnalysisDetailPageViewModel>
    {
        #region Fragment lifecycle overrides
        
        #endregion

        public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            // BindingInflate is used so the binding attributes in the layout attach to this
            // fragment's binding context. attachToRoot is false because the fragment host adds the
            // returned view itself.
            var view = this.BindingInflate(Resource.Layout.AnalysisDetailPageView, container, false);

            SetupUi(view);

            return view;
        }

        #region PRIVATE

        private void SetupUi(Android.Views.View view)
        {
            // This fragment's binding context is pushed onto the binding context stack while the
            // adapter is created inside the block, so the adapter picks up this context. Disposal
            // pops it again.
            using (new MvxBindingContextStackRegistration<IMvxAndroidBindingContext>(this.BindingContext as IMvxAndroidBindingContext))
            {
                var recyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.analysisDetailPageView_recyclerView);
                recyclerView.AddItemDecoration(new DropShadowItemDecoration());

                recyclerView.Adapter = new AnalysisDetailPageAdapter();
            }
        }

        #endregion
    }

    public abstract class AbstractAnalysisDetailPageView<TViewModel> : AbstractAnalysisDetailPageView where TViewModel : AbstractAnalysisDetailPageViewModel
    {
        #region PROPERTIES

        public new TViewModel ViewModel
        {
            // The cast throws if the base view model is of another type, while the setter accepts
            // any AbstractAnalysisDetailPageViewModel.
            get => (TViewModel)base.ViewModel;
            set => base.ViewModel = value;
        }

        #endregion
    }
}
