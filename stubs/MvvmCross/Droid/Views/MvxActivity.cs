// Part of the MvvmCross replacement: Android views (activities and fragments) with a binding context whose
// DataContext is their view model; an activity loads its view model from the request in its intent.
using System;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Platform;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;
using MvvmCross.Platform.Droid.Views;
using Fragment = AndroidX.Fragment.App.Fragment;

namespace MvvmCross.Droid.Views
{
    public interface IMvxAndroidView : IMvxBindingContextOwner
    {
        object DataContext { get; set; }

        IMvxViewModel ViewModel { get; set; }
    }

    public static class MvxActivityViewExtensions
    {
        /// <summary>Before the activity's own OnCreate: the setup has run and the activity has its view model.</summary>
        public static void OnViewCreate(this IMvxAndroidView view, Activity activity)
        {
            if (!(activity is MvxSplashScreenActivity))
                MvxAndroidSetupSingleton.EnsureSingletonAvailable(activity.ApplicationContext).EnsureInitialized();
            if (view.ViewModel == null && Mvx.TryResolve<IMvxAndroidViewsContainer>(out var container))
                view.ViewModel = container.Load(activity.Intent, MvxAndroidViewsContainer.ServedViewModelType(view.GetType()));
        }

        public static void OnViewDestroy(this IMvxAndroidView view)
        {
            view.ClearAllBindings();
        }

        public static void BindingSetContentView(this IMvxAndroidView view, Activity activity, int layoutResId)
        {
            activity.SetContentView(view.BindingInflate(layoutResId, activity.ContentView, false));
        }
    }

    public abstract class MvxActivity : Activity, IMvxAndroidView
    {
        protected MvxActivity()
        {
            BindingContext = new MvxAndroidBindingContext(this, null);
        }

        protected MvxActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            BindingContext = new MvxAndroidBindingContext(this, null);
        }

        public IMvxBindingContext BindingContext { get; set; }

        public object DataContext
        {
            get => BindingContext.DataContext;
            set => BindingContext.DataContext = value;
        }

        public IMvxViewModel ViewModel
        {
            get => DataContext as IMvxViewModel;
            set
            {
                DataContext = value;
                OnViewModelSet();
            }
        }

        protected virtual void OnViewModelSet()
        {
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            this.OnViewCreate(this);
            base.OnCreate(savedInstanceState);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            this.OnViewDestroy();
        }

        public override void SetContentView(int layoutResID) => this.BindingSetContentView(this, layoutResID);
    }

    /// <summary>The launcher: shows its layout, runs the setup, then starts the app (IMvxAppStart).</summary>
    public abstract class MvxSplashScreenActivity : MvxActivity
    {
        protected const int NoContent = 0;
        readonly int _resourceId;

        protected MvxSplashScreenActivity(int resourceId = NoContent)
        {
            _resourceId = resourceId;
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            if (_resourceId != NoContent)
                SetContentView(_resourceId);
            MvxAndroidSetupSingleton.EnsureSingletonAvailable(ApplicationContext).EnsureInitialized();
            InitializationComplete();
        }

        public virtual void InitializationComplete()
        {
            TriggerFirstNavigate();
        }

        protected virtual void TriggerFirstNavigate()
        {
            Mvx.Resolve<IMvxAppStart>().Start();
        }
    }

    /// <summary>A fragment whose view model is its DataContext; OnCreateView gives its binding context the inflater.</summary>
    public class MvxFragment : Fragment, IMvxAndroidView
    {
        public MvxFragment()
        {
            BindingContext = new MvxAndroidBindingContext(null, null);
        }

        protected MvxFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            BindingContext = new MvxAndroidBindingContext(null, null);
        }

        public IMvxBindingContext BindingContext { get; set; }

        public object DataContext
        {
            get => BindingContext.DataContext;
            set => BindingContext.DataContext = value;
        }

        public IMvxViewModel ViewModel
        {
            get => DataContext as IMvxViewModel;
            set
            {
                DataContext = value;
                OnViewModelSet();
            }
        }

        protected virtual void OnViewModelSet()
        {
        }

        /// <summary>A fragment made again after its state was saved gets its view model back from the cache.</summary>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            if (ViewModel == null && savedInstanceState != null && Mvx.TryResolve<IMvxMultipleViewModelCache>(out var cache))
                ViewModel = cache.GetAndClear(MvxAndroidViewsContainer.ServedViewModelType(GetType()));
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            if (BindingContext is IMvxAndroidBindingContext androidContext)
                androidContext.LayoutInflaterHolder = new MvxSimpleLayoutInflaterHolder(inflater);
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            if (ViewModel != null && Mvx.TryResolve<IMvxMultipleViewModelCache>(out var cache))
                cache.Cache(ViewModel);
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();
            this.ClearAllBindings();
        }
    }
}
