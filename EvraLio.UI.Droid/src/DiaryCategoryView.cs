/*
 * Shows one diary category as a bound recycler list, using DiaryCategoryAdapter to render its
 * entries with a drop-shadow decoration. The back key first leaves any active entry mode, and the
 * soft keyboard is closed whenever the fragment is hidden.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Droid.Views;
using EvraLio.Core;

namespace EvraLio.UI.Droid
{
    public class DiaryCategoryView : BaseSupportFragment<DiaryCategoryViewModel>
    {
        private MvxRecyclerView recyclerView;
        /// <summary>
        /// Kept in a field so the decoration added in SetupRecyclerView stays reachable for the
        /// lifetime of the view.
        /// </summary>
        private DropShadowItemDecoration dropShadowItemDecoration;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            var view = this.BindingInflate(Resource.Layout.fragment_diary_category, container, false);
            SetupUi(view);

            return view;
        }

        public override void OnHidden()
        {
            base.OnHidden();
            // Closes the keyboard so it does not stay open over the next screen after a text entry
            // field loses its fragment.
            Activity.CloseSoftKeyboard();
        }

        /// <summary>
        /// While an entry mode is active, back resets it to EntryMode.None and returns true to
        /// consume the press; only with no entry mode does false let the default back navigation
        /// run.
        /// </summary>
        public override bool OnHandleBackPress()
        {
            if (ViewModel.EntryMode != EntryMode.None)
            {
                ViewModel.UpdateEntryModeCommand?.Execute(EntryMode.None);
                return true;
            }

            return false;
        }

        void SetupUi(View view)
        {
            SetupRecyclerView(view);
        }

        void SetupRecyclerView(View view)
        {
            // Pushes the fragment's binding context for the length of this block, so the adapter
            // created inside it picks that context up for its item bindings.
            using (new MvxBindingContextStackRegistration<IMvxAndroidBindingContext>(BindingContext as IMvxAndroidBindingContext))
            {
                recyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.recyclerview);

                dropShadowItemDecoration = new DropShadowItemDecoration(true);
                recyclerView.AddItemDecoration(dropShadowItemDecoration);

                recyclerView.Adapter = new DiaryCategoryAdapter();
            }
        }
    }
}
