/*
 * Quick test screen and its adapter. The fragment inflates its layout with bindings and sets its
 * title. It builds the list with a drop-shadow decoration and a QuickTestAdapter while its binding
 * context is on the stack. It then binds the view model's SelectedQuestionType to an action that
 * scrolls the list back to the top whenever a non-null value arrives. QuickTestAdapter gives every
 * section the general header and footer, and every row the yes/no question layout.
 */
using System;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.AppCompat.App;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Binding.Droid.Views;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Droid.Support.V7.RecyclerView.ItemTemplates;
using MvvmCross.Platform;
using MvvmCross.Platform.Droid.Views;
using MvvmCross.Platform.Droid.Views.Attributes;
using MvvmCross.Platform.UI;
using MvvmCross.Plugins.Color;
using QuasaDex.Core.Core;
using QuasaDex.Core.Droid;
using QuasaDex.Widgets.Droid.BindingConverters;
using EvraLio.Core;
using EvraLio.UI.Droid.BindingConverters;
using AndroidX.RecyclerView.Widget;
using AndroidX.Fragment.App;

namespace EvraLio.UI.Droid
{
    #region QuickTestView
    public class QuickTestView : BaseSupportFragment<QuickTestViewModel>
    {
        #region Overrides
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            View view = this.BindingInflate(Resource.Layout.QuickTestView, container, false);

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
            // Going through Title lets the base class reapply the title on resume and when the
            // fragment is shown.
            this.Title = ViewModel.Title;
        }

        void SetupRecyclerView(View view)
        {
            using (new MvxBindingContextStackRegistration<IMvxAndroidBindingContext>(this.BindingContext as IMvxAndroidBindingContext))
            {
                MvxRecyclerView recyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.QuickTestView_MvxRecyclerView);
                recyclerView.AddItemDecoration(new DropShadowItemDecoration(true));
                recyclerView.Adapter = new QuickTestAdapter();

                // The adapter is attached before the binding is applied, so any scroll the binding
                // triggers works on a populated list.
                BindToViewModel(recyclerView);
            }
        }

        void BindToViewModel(MvxRecyclerView recyclerView)
        {
            MvxFluentBindingDescriptionSet<QuickTestView, QuickTestViewModel> bindingSet = this.CreateBindingSet<QuickTestView, QuickTestViewModel>();

            Action<object> onAppropriateQuestionSelected = (obj) =>
            {
                // A null selection leaves the scroll position where it is.
                if (obj != null)
                {
                    // The lambda captures this list instance, so scrolling always targets the list
                    // inflated in this OnCreateView.
                    recyclerView?.ScrollToPosition(0);
                }
            };
            // Every value of SelectedQuestionType that this binding delivers goes to the action
            // above.
            bindingSet.Bind(onAppropriateQuestionSelected).For("Object").To(vm => vm.SelectedQuestionType);
            bindingSet.Apply();
        }
        #endregion
    }
    #endregion

    #region QuickTestAdapter
    public class QuickTestAdapter : NMSectionedRecyclerViewAdapter<NMListSectionViewItem<BaseViewItem, HeaderViewItem, BaseViewItem>>
    {
        #region Overrides
        protected override int GetItemViewTypeForSectionHeader(int section)
        {
            return Resource.Layout.GeneralHeaderView;
        }

        protected override int GetItemViewTypeForSectionAndRow(int section, int row)
        {
            // Every row uses the yes/no layout, whatever its section or item type.
            return Resource.Layout.YesNoQuestionItemView;
        }

        protected override int GetItemViewTypeForSectionFooter(int section)
        {
            return Resource.Layout.GeneralFooterView;
        }
        #endregion
    }
    #endregion
}
