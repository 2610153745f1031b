// Part of the MvvmCross replacement: the Android setup and the singleton that runs it.
using System;
using System.Linq;
using Android.Content;
using Android.StandIn;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Core;
using MvvmCross.Core.Views;
using MvvmCross.Droid.Views;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;
using MvvmCross.Platform.Droid;
using MvvmCross.Platform.Droid.Platform;
using MvvmCross.Platform.Droid.Views;
using MvvmCross.Platform.IoC;
using MvvmCross.Plugins.File;
using MvvmCross.Plugins.File.Droid;

namespace MvvmCross.Droid.Platform
{
    public abstract class MvxAndroidSetup : MvxSetup, IMvxAndroidGlobals
    {
        protected MvxAndroidSetup(Context applicationContext)
        {
            ApplicationContext = applicationContext;
        }

        public Context ApplicationContext { get; }

        protected override void InitializePlatform()
        {
            var phone = Phone.Current;
            Mvx.RegisterSingleton<IMvxMainThreadDispatcher>(new MvxMainThreadDispatcher(action => phone.Post(action)));
            Mvx.RegisterSingleton<IMvxAndroidGlobals>(this);
            Mvx.RegisterSingleton<IMvxAndroidCurrentTopActivity>(new MvxAndroidCurrentTopActivity());
            Mvx.RegisterSingleton<IMvxMultipleViewModelCache>(new MvxMultipleViewModelCache());
            Mvx.RegisterSingleton<IMvxFileStore>(new MvxAndroidFileStore());
        }

        protected override void InitializeBindings()
        {
            var registry = new MvxTargetBindingFactoryRegistry();
            FillTargetFactories(registry);
            Mvx.RegisterSingleton<IMvxTargetBindingFactoryRegistry>(registry);
        }

        protected virtual void FillTargetFactories(IMvxTargetBindingFactoryRegistry registry)
        {
        }

        protected override void InitializeViews()
        {
            var container = CreateViewsContainer(ApplicationContext);
            (container as MvxAndroidViewsContainer)?.AddAll(GetViewAssemblies());
            Mvx.RegisterSingleton(container);
            Mvx.RegisterSingleton<IMvxViewsContainer>(container);
            var presenter = CreateViewPresenter();
            Mvx.RegisterSingleton(presenter);
            Mvx.RegisterSingleton<IMvxViewPresenter>(presenter);
            Mvx.RegisterSingleton<IMvxViewDispatcher>(new MvxAndroidViewDispatcher(presenter));
        }

        protected virtual IMvxAndroidViewsContainer CreateViewsContainer(Context applicationContext)
        {
            return new MvxAndroidViewsContainer(applicationContext);
        }

        protected virtual IMvxAndroidViewPresenter CreateViewPresenter()
        {
            return new MvxAndroidViewPresenter();
        }
    }

    public class MvxAndroidSetupSingleton
    {
        static MvxAndroidSetupSingleton _instance;
        readonly Phone _phone = Phone.Current;
        readonly MvxAndroidSetup _setup;
        bool _initialized;

        MvxAndroidSetupSingleton(Context applicationContext)
        {
            _setup = (MvxAndroidSetup)Activator.CreateInstance(FindSetupType(applicationContext), applicationContext);
        }

        // The singleton of the running phone (a new phone gets a new setup).
        public static MvxAndroidSetupSingleton EnsureSingletonAvailable(Context applicationContext)
        {
            // MvvmCross keeps a single setup singleton for the process, while this stub makes a
            // new one whenever Phone.Current has changed.
            if (_instance == null || _instance._phone != Phone.Current)
                _instance = new MvxAndroidSetupSingleton(applicationContext);
            return _instance;
        }

        public void EnsureInitialized()
        {
            if (_initialized)
                return;
            _initialized = true;
            _setup.Initialize();
        }

        // The concrete MvxAndroidSetup with a (Context) constructor, from the application's assembly first.
        static Type FindSetupType(Context applicationContext)
        {
            bool IsSetup(Type t) => typeof(MvxAndroidSetup).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(new[] { typeof(Context) }) != null;
            var candidates = applicationContext.GetType().Assembly.GetTypes().Where(IsSetup).ToList();
            if (candidates.Count == 0)
                candidates = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(a => a.CreatableTypes()).Where(IsSetup).ToList();
            if (candidates.Count != 1)
                throw new InvalidOperationException(candidates.Count + " setup classes found: " + string.Join(", ", candidates.Select(t => t.FullName)));
            return candidates[0];
        }
    }
}
