// Part of the MvvmCross replacement: the setup steps.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Platform.Converters;
using MvvmCross.Platform.Platform;
using MvvmCross.Platform.Plugins;
using MvvmCross.Plugins.Messenger;

namespace MvvmCross.Core
{
    public abstract class MvxSetup
    {
        public virtual void Initialize()
        {
            Mvx.RegisterSingleton(CreateDebugTrace());
            InitializePlatform();
            Mvx.RegisterSingleton<IMvxPluginManager>(new MvxPluginManager());
            Mvx.RegisterSingleton<IMvxMessenger>(new MvxMessengerHub());
            Mvx.RegisterSingleton<IMvxViewModelLoader>(new MvxViewModelLoader());
            InitializePlatformServices();
            var app = CreateApp();
            Mvx.RegisterSingleton(app);
            app.Initialize();
            InitializeBindings();
            var converters = new MvxValueConverterRegistry();
            converters.Fill(GetViewAssemblies());
            Mvx.RegisterSingleton<IMvxValueConverterLookup>(converters);
            InitializeViews();
            InitializeLastChance();
        }

        protected abstract IMvxTrace CreateDebugTrace();

        protected abstract void InitializePlatform();

        protected virtual void InitializePlatformServices()
        {
        }

        protected abstract IMvxApplication CreateApp();

        protected abstract void InitializeBindings();

        // Where views and value converters are found: the assemblies of the setup's class and its bases, of
        // the app's class and its bases, and this library.
        protected virtual IEnumerable<Assembly> GetViewAssemblies()
        {
            var types = new List<Type> { typeof(MvxSetup) };
            for (var type = GetType(); type != null; type = type.BaseType)
                types.Add(type);
            if (Mvx.TryResolve<IMvxApplication>(out var app))
                for (var type = app.GetType(); type != null; type = type.BaseType)
                    types.Add(type);
            return types.Select(t => t.Assembly).Distinct().ToList();
        }

        protected abstract void InitializeViews();

        protected virtual void InitializeLastChance()
        {
        }
    }
}
