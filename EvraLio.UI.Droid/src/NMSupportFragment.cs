/*
 * MvvmCross fragment base that works out whether the fragment is really visible and tells its view
 * model and child fragments. Four inputs feed one check: the parent's shown state, being between
 * OnStart and OnStop, not being hidden, and the user-visible hint. Every setter or hook that
 * changes an input calls OnNotifyViewAppearanceChangeIfNecessary. That method changes IsShown only
 * on a transition and then calls OnShown or OnHidden. Those run the view model's will-appear or
 * will-disappear hook and pass the new state to NMSupportFragment children, so visibility cascades
 * through nested fragments. OnStart also asks a shared view-model cache to get and clear the entry
 * for this view model's type.
 */
using Android.OS;
using AndroidX.Fragment.App;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Binding.Droid.Views;
using MvvmCross.Droid.Views;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Droid.Support.V7.RecyclerView.ItemTemplates;
using MvvmCross.Platform;
using MvvmCross.Platform.Droid.Views;
using MvvmCross.Platform.Droid.Views.Attributes;
using QuasaDex.Widgets.Droid.BindingConverters;
using EvraLio;
using EvraLio.Core;
using QuasaDex.Core.Droid;
using MvvmCross.Plugins.Color;
using EvraLio.UI.Droid.BindingConverters;
using MvvmCross.Platform.UI;
using AndroidX.AppCompat.App;
using AndroidX.RecyclerView.Widget;
using QuasaDex.Core.Core;
using QuasaDex.Core.Droid.Fragging;

namespace EvraLio.UI.Droid
{
    #region NMSupportFragment
    [MvxOwnedViewModelFragment]
    public class NMSupportFragment : MvxFragment, IBackPressHandlingFragment
    {
        private const string LogTag = "NMSupportFragment";

        #region Properties
        public new NMViewModel ViewModel
        {
            get { return (NMViewModel)base.ViewModel; }
            set { base.ViewModel = value; }
        }
        #endregion

        #region Overrides
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
        }

        public override void OnStart()
        {
            base.OnStart();

            // The cache is cleared before IsStarted is set, so this happens before OnShown can
            // fire for this start.
            RemoveViewModelFromCacheIfNecessary();

            IsStarted = true;
        }

        public override void OnHiddenChanged(bool hidden)
        {
            base.OnHiddenChanged(hidden);

            // Showing or hiding through the fragment manager changes IsHidden, which is one of the
            // four requirements.
            OnNotifyViewAppearanceChangeIfNecessary();
        }

        void RemoveViewModelFromCacheIfNecessary()
        {
            Mvx.Resolve<IMvxMultipleViewModelCache>().GetAndClear(ViewModel.GetType(), "singleInstanceCache");
        }

        public override void OnStop()
        {
            base.OnStop();

            // Clearing IsStarted re-runs the check, so a shown fragment reports OnHidden when it
            // stops.
            IsStarted = false;
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }
        #endregion

        #region Event handling
        public bool IsParentShown
        {
            get { return _isParentShown; }
            set
            {
                _isParentShown = value;
                // A parent NMSupportFragment sets this when it attaches this fragment and whenever
                // its own shown state changes.
                OnNotifyViewAppearanceChangeIfNecessary();
            }
        }
        /// <summary>
        /// Starts as true, so a fragment without an NMSupportFragment parent depends only on its own
        /// state.
        /// </summary>
        bool _isParentShown = true;

        /// <summary>
        /// The last reported state. It starts false, so OnShown fires once, the first time every
        /// requirement holds.
        /// </summary>
        public bool IsShown { get; private set; }

        private bool _isStarted;
        protected bool IsStarted
        {
            get { return _isStarted; }
            set
            {
                _isStarted = value;
                OnNotifyViewAppearanceChangeIfNecessary();
            }
        }

        public override bool UserVisibleHint
        {
            get { return base.UserVisibleHint; }
            set
            {
                // The base value is written first so the check reads the new hint.
                base.UserVisibleHint = value;
                OnNotifyViewAppearanceChangeIfNecessary();
            }
        }

        protected void OnNotifyViewAppearanceChangeIfNecessary()
        {
            // Example: started, not hidden, hint true and parent shown while IsShown is false, so
            // IsShown becomes true and OnShown runs. Calling again with nothing changed enters
            // neither branch.
            if (!IsShown && AreAllVisibilityRequirementsFulfilled())
            {
                IsShown = true;
                OnShown();
            }
            else if (IsShown && !AreAllVisibilityRequirementsFulfilled())
            {
                IsShown = false;
                OnHidden();
            }
        }

        protected virtual bool AreAllVisibilityRequirementsFulfilled()
        {
            // Overrides can add conditions. All of them must hold, so any single false one counts
            // as hidden.
            return IsParentShown && IsStarted && !IsHidden && UserVisibleHint;
        }

        public virtual void OnShown()
        {
            // An override of OnShown or OnHidden must call base, or the view model hook and the
            // cascade to children are skipped.
            ViewModel.OnViewModelWillAppear();

            // IsShown is already updated before this call, so children receive the new state.
            OnNotifyChildFragmentsOfParentVisibilityChange();
        }

        public virtual void OnHidden()
        {
            ViewModel.OnViewModelWillDisappear();

            OnNotifyChildFragmentsOfParentVisibilityChange();
        }

        private void OnNotifyChildFragmentsOfParentVisibilityChange()
        {
            // A fragment with no child list is left alone.
            if (ChildFragmentManager.Fragments != null)
            {
                foreach (var childFragment in ChildFragmentManager.Fragments)
                {
                    // Only NMSupportFragment children take part; other fragments are skipped.
                    if (childFragment is NMSupportFragment eventHandlingFragment)
                    {
                        eventHandlingFragment.IsParentShown = IsShown;
                    }
                }
            }
        }

        public override void OnAttachFragment(AndroidX.Fragment.App.Fragment childFragment)
        {
            base.OnAttachFragment(childFragment);

            var fragment = childFragment as NMSupportFragment;
            if (fragment != null)
            {
                // A child attached later starts from the parent's current state, for example false
                // while the parent is stopped.
                fragment.IsParentShown = IsShown;
            }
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
    }
    #endregion

    #region NMSupportFragment<TViewModel>
    public abstract class NMSupportFragment<TViewModel> : NMSupportFragment
        where TViewModel : NMViewModel
	{
        public new TViewModel ViewModel
        {
            get { return (TViewModel)base.ViewModel; }
            set { base.ViewModel = value; }
        }
    }
    #endregion
}
