/*
 * Fragment for an InfoViewModel. It inflates a bound layout, titles the toolbar from the view
 * model, and gives the info list a new InfoAdapter. The options menu shows the info-row menu only
 * when the view model offers ShowInfoTextCommand.
 */
using Android.Graphics;
using Android.OS;
using Android.Views;

using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V7.RecyclerView;

using EvraLio.Core;

namespace EvraLio.UI.Droid
{
    public class InfoView : BaseSupportFragment<InfoViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            var view = this.BindingInflate(Resource.Layout.v_frame_info, container, false);
            SetupUi(view);

            return view;
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            // A null command clears the menu instead, so no entry is shown with nothing to run.
            if (ViewModel.ShowInfoTextCommand != null)
            {
                inflater.Inflate(Resource.Menu.menu_info_row, menu);
            }
            else
            {
                menu.Clear();
            }
        }

        #region Methods

        private void SetupUi(View view)
        {
            SetupToolbarTitle();
            SetupRecyclerView(view);
        }

        private void SetupToolbarTitle()
        {
            var viewModelTitle = this.ViewModel.Title;
            // A null or empty view model title leaves the fragment's existing Title in place.
            if (!string.IsNullOrEmpty(viewModelTitle))
            {
                Title = viewModelTitle;
            }
        }

        private void SetupRecyclerView(View view)
        {
            // The fragment's binding context is pushed for the life of this block, so adapter
            // construction inside it sees that context as current. The context is popped again
            // when the using block ends.
            using (new MvxBindingContextStackRegistration<IMvxAndroidBindingContext>(BindingContext as IMvxAndroidBindingContext))
            {
                var collectionView = view.FindViewById<MvxRecyclerView>(Resource.Id.infoRecyclerView);
                collectionView.Adapter = new InfoAdapter();
            }
        }

        #endregion
    }
}
