// Part of the MvvmCross replacement: plug-ins and the plug-in manager.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace MvvmCross.Platform.Plugins
{
    public interface IMvxPluginLoader
    {
        void EnsureLoaded();
    }

    public interface IMvxPlugin
    {
        void Load();
    }

    public interface IMvxPluginManager
    {
        void EnsurePlatformAdaptionLoaded<T>() where T : IMvxPluginLoader;
    }

    public class MvxPluginManager : IMvxPluginManager
    {
        readonly HashSet<Type> _loaded = new HashSet<Type>();

        // For the loader `N.PluginLoader` loads the assembly `N.Droid` and runs its `N.Droid.Plugin` once.
        public void EnsurePlatformAdaptionLoaded<T>() where T : IMvxPluginLoader
        {
            lock (_loaded)
            {
                if (!_loaded.Add(typeof(T)))
                    return;
            }
            var name = typeof(T).Namespace + ".Droid";
            var pluginType = Assembly.Load(new AssemblyName(name)).GetType(name + ".Plugin", true);
            ((IMvxPlugin)Activator.CreateInstance(pluginType)).Load();
        }
    }
}
