using System;
using Android.Content;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Droid.Platform;
using MvvmCross.Droid.Views;
using MvvmCross.Platform;
using MvvmCross.Platform.Plugins;
using QuasaDex.Core.Droid.Fragging;
using QuasaDex.Data.Core.UserPreferences;
using QuasaDex.Data.Droid.UserPreferences;
using QuasaDex.Misc.Core.App;
using QuasaDex.Misc.Droid;
using QuasaDex.Resources.Core;
using QuasaDex.Resources.Core.I18n;
using QuasaDex.Resources.Droid;

namespace QuasaDex.Core.Droid
{
	#region NMAndroidSetup
	/// <summary>
	/// Setup of the maker's Android apps: registers the framework's services, loads the plug-ins of
	/// the maker's libraries the app ships with, adds the framework's binding targets and presents
	/// view models through fragment hosts.
	/// </summary>
	public abstract class NMAndroidSetup : MvxAndroidSetup
	{
		/// <summary>
		/// The libraries sit above this framework, so their plug-in loaders are found by name; a
		/// library the app does not ship is left out.
		/// </summary>
		private static readonly string[] PluginLoaderTypeNames =
		{
			"QuasaDex.Notifications.PluginLoader, QuasaDex.Notifications",
			"QuasaDex.Security.PluginLoader, QuasaDex.Security"
		};

		protected NMAndroidSetup(Context applicationContext) : base(applicationContext)
		{
		}

		#region MvxAndroidSetup
		protected override void InitializePlatformServices()
		{
			base.InitializePlatformServices();

			Mvx.LazyConstructAndRegisterSingleton<INMUserPreferencesService, NMUserPreferencesService>();
			Mvx.LazyConstructAndRegisterSingleton<INMStringResourceService, NMStringResourceService>();
			Mvx.LazyConstructAndRegisterSingleton<INMLocaleService, NMLocaleService>();
			Mvx.LazyConstructAndRegisterSingleton<INMAppInfoService, NMAppInfoService>();

			LoadLibraryPlugins();
		}

		protected override void FillTargetFactories(IMvxTargetBindingFactoryRegistry registry)
		{
			base.FillTargetFactories(registry);

			registry.RegisterFactory(new MvxCustomBindingFactory<Action<object>>(NMBinding.Object, action => new NMObjectTargetBinding(action)));
		}

		protected override IMvxAndroidViewPresenter CreateViewPresenter()
		{
			return new NMFragmentHostViewPresenter();
		}
		#endregion

		#region Plug-ins
		private static void LoadLibraryPlugins()
		{
			foreach (var typeName in PluginLoaderTypeNames)
			{
				var pluginLoaderType = Type.GetType(typeName);
				var pluginLoader = pluginLoaderType?.GetField("Instance")?.GetValue(null) as IMvxPluginLoader;
				pluginLoader?.EnsureLoaded();
			}
		}
		#endregion
	}
	#endregion
}
