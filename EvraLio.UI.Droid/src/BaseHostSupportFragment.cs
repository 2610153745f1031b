/*
 * Host-fragment base that keeps the host activity's toolbar title and an info menu item in step
 * with the view model. After the base class creates the view, a binding watches
 * ShowInfoTextCommand. When the command changes between null and non-null, HasOptionsMenu flips
 * and the activity menu is invalidated, so OnCreateOptionsMenu runs again and inflates the info
 * item only while a command exists. Tapping the item runs the command. The title is stored and
 * pushed to an IToolbarProvidingActivity when it is set, on resume, and when the fragment is
 * unhidden. The generic subclass only narrows the type of ViewModel.
 */
using Android.Views;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using MvvmCross.Binding.BindingContext;
using QuasaDex.Core.Droid;
using EvraLio.Core;

namespace EvraLio.UI.Droid
{
    #region BaseHostSupportFragment
    /// <summary>
    /// Host fragment counterpart of BaseSupportFragment, with the same title and info-menu handling
    /// plus back-press handling.
    /// </summary>
    public abstract class BaseHostSupportFragment : NMHostSupportFragment, IBackPressHandlingFragment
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
                _title = value;
                // The field is assigned first because UpdateToolbarTitle reads it through Title.
                UpdateToolbarTitle();
            }
        }
        #endregion

        #region Overrides
        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            var result = base.OnCreateView(inflater, container, savedInstanceState);

            var set = this.CreateBindingSet<BaseHostSupportFragment, BaseViewModel>();
            System.Action<object> hasInfoText = (obj) =>
            {
                // The menu is invalidated only on a real change, for example from null to a
                // command, so repeated non-null values do not rebuild it.
                var oldOptionsMenu = HasOptionsMenu;
                HasOptionsMenu = (obj != null);

                if (oldOptionsMenu != HasOptionsMenu)
                {
                    Activity?.InvalidateOptionsMenu();
                }
            };
            // The lambda receives each value of ShowInfoTextCommand that this binding delivers.
            set.Bind(hasInfoText).For("Object").To(vm => vm.ShowInfoTextCommand);
            set.Apply();

            return result;
        }

        public override void OnResume()
        {
            base.OnResume();

            UpdateToolbarTitle();
        }

        public override void OnHiddenChanged(bool hidden)
        {
            base.OnHiddenChanged(hidden);

            if (!hidden)
                UpdateToolbarTitle();
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            base.OnCreateOptionsMenu(menu, inflater);

            // This repeats the binding's condition, so the info item exists only while a command
            // does.
            if (ViewModel.ShowInfoTextCommand != null)
            {
                inflater.Inflate(EvraLio.UI.Resource.Menu.InfoMenu, menu);
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == EvraLio.UI.Resource.Id.InfoMenu_InfoButton)
            {
                // The item is inflated only while the command is non-null, so the command is
                // expected to be set here.
                ViewModel.ShowInfoTextCommand.Execute();
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }
        #endregion


        /// <summary>
        /// Returning false reports the back press as not handled. Subclasses override this to
        /// consume it.
        /// </summary>
        public virtual bool OnHandleBackPress()
        {
            return false;
        }

        void UpdateToolbarTitle()
        {
            // Nothing is pushed when the activity provides no toolbar or no title has been set, so
            // the toolbar text stays as it was.
            if (!(Activity is IToolbarProvidingActivity toolbarProvidingActivity)
                || Title == null) return;
            toolbarProvidingActivity.SetToolbarTitle(_title);
        }

    }
    #endregion

    #region BaseHostSupportFragment<TViewModel>
    public abstract class BaseHostSupportFragment<TViewModel> : BaseHostSupportFragment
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
