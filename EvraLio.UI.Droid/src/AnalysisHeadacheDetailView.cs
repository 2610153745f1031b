/*
 * Headache analysis detail screen, together with a value converter its bindings use. The fragment
 * inflates its layout with bindings and takes its toolbar title from the view model. It fills its
 * list through an InfoAdapter with a drop-shadow decoration, and both are created while the
 * fragment's binding context is on the stack. StyleToInvisibleConverter turns an item's style into
 * a view state.
 */
using Android.OS;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Platform;
using MvvmCross.Platform.Converters;
using System;
using EvraLio.Core;
using Android.Widget;
using Android.Graphics;
using EvraLio;
using MvvmCross.Binding.Droid.BindingContext;
using EvraLio.UI;
using EvraLio.UI.Droid.BindingConverters;
using Com.Airbnb.Lottie;
using QuasaDex.Core.Droid;
using AndroidX.RecyclerView.Widget;
using AndroidX.Core.App;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;

namespace EvraLio.UI.Droid
{
    #region AnalysisHeadacheDetailView
    public class AnalysisHeadacheDetailView : BaseSupportFragment<HeadacheAnalysisDetailViewModel>
    {
        #region Overrides
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The base call sets up the info-menu binding shared by all BaseSupportFragment screens,
            // so it must run before this view is inflated.
            base.OnCreateView(inflater, container, savedInstanceState);

            View view = this.BindingInflate(Resource.Layout.AnalysisHeadacheDetailView, container, false);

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
            // Goes through the Title property, so BaseSupportFragment also reapplies it on resume
            // and whenever the fragment is shown.
            this.Title = ViewModel.Title;
        }

        void SetupRecyclerView(View view)
        {
            // The adapter is created inside this registration so that it picks up this fragment's
            // binding context for its rows.
            using (new MvxBindingContextStackRegistration<IMvxAndroidBindingContext>(this.BindingContext as IMvxAndroidBindingContext))
            {
                MvxRecyclerView recyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.AnalysisHeadacheDetailView_MvxRecyclerView);
                recyclerView.AddItemDecoration(new DropShadowItemDecoration());
                recyclerView.Adapter = new InfoAdapter();
            }
        }

        #endregion
    }
    #endregion

    #region StyleToInvisibleConverter
    /// <summary>
    /// Used by item layouts to hide a view for one style while keeping its place in the layout.
    /// </summary>
    public class StyleToInvisibleConverter : MvxValueConverter<HeadacheAnalysisDetailViewItem.Style, ViewStates>
    {
        protected override ViewStates Convert(HeadacheAnalysisDetailViewItem.Style value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Green gives Invisible, which keeps the view's space, unlike Gone. Every other style
            // gives Visible.
            return (value == HeadacheAnalysisDetailViewItem.Style.Green)
                ? ViewStates.Invisible
                : ViewStates.Visible;
        }
    }
    #endregion
}
