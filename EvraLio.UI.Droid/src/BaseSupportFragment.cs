/*
 * Base for the app's screens built on NMSupportFragment; it ties them to the host activity's
 * toolbar and an optional info menu. OnCreateView binds the view model's ShowInfoTextCommand to an
 * action that sets HasOptionsMenu from whether the command exists and invalidates the activity
 * menu when that changes. OnCreateOptionsMenu then inflates the info item only while the command
 * exists, and selecting the item runs it. Subclasses call base OnCreateView first and then set
 * Title. The title is pushed to the activity right away, again on resume, and whenever
 * NMSupportFragment reports the fragment as shown.
 */
using System;
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.Views;
using QuasaDex.Core.Core;
using QuasaDex.Core.Droid;
using EvraLio.Core;

namespace EvraLio.UI.Droid
{
    #region BaseSupportFragment
    public abstract class BaseSupportFragment : NMSupportFragment
    {
        #region Properties
        private string _title;

        public new BaseViewModel ViewModel
        {
            // The cast throws if the bound view model is not a BaseViewModel.
            get { return (BaseViewModel)base.ViewModel; }
            set { base.ViewModel = value; }
        }

        protected string Title
        {
            get
            {
                return _title;
            }
            set
            {
                // The field is stored before the push because UpdateToolbarTitle reads it back
                // through Title.
                _title = value;
                UpdateToolbarTitle();
            }
        }
        #endregion

        #region Overrides
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var result = base.OnCreateView(inflater, container, savedInstanceState);

            var set = this.CreateBindingSet<BaseSupportFragment, BaseViewModel>();
            Action<object> hasInfoText = (obj) =>
            {
                var oldOptionsMenu = HasOptionsMenu;
                // Example: the command goes from null to set, so the old value false becomes true
                // and the menu is invalidated. A later non-null value changes nothing, so no
                // invalidation happens.
                HasOptionsMenu = (obj != null);

                if (oldOptionsMenu != HasOptionsMenu)
                {
                    Activity?.InvalidateOptionsMenu();
                }
            };
            // Each value of ShowInfoTextCommand that this binding delivers goes to the lambda
            // above.
            set.Bind(hasInfoText).For("Object").To(vm => vm.ShowInfoTextCommand);
            set.Apply();

            return result;
        }

        public override void OnResume()
        {
            base.OnResume();

            UpdateToolbarTitle();
        }

        /// <summary>
        /// A fragment shown again when the one above it is popped gets no OnResume, so the title is
        /// pushed here as well.
        /// </summary>
        public override void OnShown()
        {
            base.OnShown();

            UpdateToolbarTitle();
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            base.OnCreateOptionsMenu(menu, inflater);

            // The info item is added only while a command exists, which matches the HasOptionsMenu
            // rule in the binding.
            if (ViewModel.ShowInfoTextCommand != null)
            {
                inflater.Inflate(EvraLio.UI.Resource.Menu.InfoMenu, menu);
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == EvraLio.UI.Resource.Id.InfoMenu_InfoButton)
            {
                // The command is non-null here, because the item is inflated only when it exists.
                ViewModel.ShowInfoTextCommand.Execute();
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }
        #endregion

        void UpdateToolbarTitle()
        {
            // With no toolbar-providing activity, or with Title still null, the call returns and
            // leaves the toolbar untouched.
            if (!(Activity is IToolbarProvidingActivity toolbarProvidingActivity)
                || Title == null) return;
            toolbarProvidingActivity.SetToolbarTitle(_title);
        }
    }
    #endregion

    #region BaseSupportFragment<TViewModel>
    public abstract class BaseSupportFragment<TViewModel> : BaseSupportFragment
        where TViewModel : BaseViewModel
    {
        public new TViewModel ViewModel
        {
            get { return (TViewModel)base.ViewModel; }
            set { base.ViewModel = value; }
        }
    }
    #endregion
}
