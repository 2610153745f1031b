/*
 * Builds the fragment for a daily category analysis screen. OnCreateView inflates the bound
 * layout, then SetupUi copies the view model's title to the fragment and gives the recycler view a
 * drop-shadow decoration and a sectioned adapter. The generic subclass narrows ViewModel to
 * TViewModel by casting the base property.
 */
using Android.OS;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V7.RecyclerView;
using EvraLio.Core;

namespace EvraLio.UI.Droid
{
    public abstract class AbstractAnalysisCategoryDailyView : BaseSupportFragment<AbstractAnalysisCategoryDailyViewModel>
    {
        public override View OnCreateView(global::Android.Views.LayoutInflater inflater, global::Android.Views.ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            var view = this.BindingInflate(Resource.Layout.AbstractAnalysisCategoryDailyView, container, false);
            SetupUi(view);
            return view;
        }

        private void SetupUi(View view)
        {
            SetupToolbarTitle();
            SetupRecyclerView(view);
        }

        private void SetupToolbarTitle()
        {
            Title = ViewModel.Title;
        }

        private void SetupRecyclerView(View view)
        {
            // The registration makes this fragment's binding context current for the block, so the
            // adapter created inside it binds its rows against that context.
            using (new MvxBindingContextStackRegistration<IMvxAndroidBindingContext>(BindingContext as IMvxAndroidBindingContext))
            {
                var recyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.recyclerView);
                recyclerView.AddItemDecoration(new DropShadowItemDecoration());
                recyclerView.Adapter = new AnalysisCategoryDetailAdapter();
            }
        }
    }

    public abstract class AbstractAnalysisCategoryDailyView<TViewModel> : AbstractAnalysisCategoryDailyView where TViewModel : AbstractAnalysisCategoryDailyViewModel
    {
        /// <summary>
        /// The getter throws InvalidCastException if the base holds a view model of another
        /// subtype.
        /// </summary>
        public new TViewModel ViewModel { get => (TViewModel)base.ViewModel; set => base.ViewModel = value; }
    }
}
