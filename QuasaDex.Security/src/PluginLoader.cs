/*
 * Singleton MvvmCross plugin loader that asks the plugin manager to load this plugin's platform
 * adaptation.
 */
using MvvmCross.Platform;
using MvvmCross.Platform.Plugins;

namespace QuasaDex.Security
{
    public class PluginLoader : IMvxPluginLoader
    {
        public static readonly PluginLoader Instance = new PluginLoader();

        public void EnsureLoaded()
        {
            // Mvx.Resolve needs IMvxPluginManager already registered, so this only works after
            // MvvmCross setup.
            var manager = Mvx.Resolve<IMvxPluginManager>();
            manager.EnsurePlatformAdaptionLoaded<PluginLoader>();
        }
    }
}
