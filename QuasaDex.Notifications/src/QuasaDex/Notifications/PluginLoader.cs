/*
 * MvvmCross plugin loader singleton. EnsureLoaded asks the resolved plugin manager to load this
 * plugin's platform-specific adaptation.
 */
using MvvmCross.Plugins;
using MvvmCross.Platform;
using MvvmCross.Platform.Plugins;

namespace QuasaDex.Notifications
{
    public class PluginLoader : IMvxPluginLoader
    {
        public static readonly PluginLoader Instance = new PluginLoader();

        public void EnsureLoaded()
        {
            Mvx.Resolve<IMvxPluginManager>().EnsurePlatformAdaptionLoaded<PluginLoader>();
        }
    }
}
