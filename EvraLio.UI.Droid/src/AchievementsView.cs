/*
 * Fragment that lists achievement categories. OnCreateView first lets the base class set up its
 * bindings, then inflates the layout with binding support. It then takes the toolbar title from
 * the view model and attaches the categories adapter and a drop-shadow decoration to the list.
 */
using Android.OS;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V7.RecyclerView;
using EvraLio.Core;
using AndroidX.AppCompat.App;
using AndroidX.RecyclerView.Widget;

namespace EvraLio.UI.Droid
{
    #region AchievementsView
    public class AchievementsView : BaseSupportFragment<AchievementsViewModel>
    {
        #region Overrides
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            View view = this.BindingInflate(Resource.Layout.AchievementsView, container, false);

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
            // Setting Title also pushes it to the host activity's toolbar when that activity
            // provides one.
            this.Title = ViewModel.Title;
        }

        void SetupRecyclerView(View view)
        {
            // The fragment's binding context stays registered on the stack for this block, so the
            // adapter created inside it binds rows against this fragment's context. Disposing the
            // registration at the end of the block removes it again.
            using (new MvxBindingContextStackRegistration<IMvxAndroidBindingContext>(BindingContext as IMvxAndroidBindingContext))
            {
                MvxRecyclerView recyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.AchievementsView_MvxRecyclerView);
                recyclerView.SetAdapter(new AchievementCategoriesRecyclerViewAdapter());
                recyclerView.AddItemDecoration(new DropShadowItemDecoration());
            }
        }
        #endregion
    }
    #endregion
}
