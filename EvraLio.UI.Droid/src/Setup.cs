/*
 * Bootstraps MvvmCross on Android: it creates the core App, registers Android implementations of
 * core services, adds custom binding targets, supplies the views container and, last, configures
 * notifications. Each override calls its base first, so these steps run after the base setup's
 * own.
 */
using System;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Binding.Droid.BindingContext.LayoutInflation;
using MvvmCross.Binding.Droid.Views;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Platform.Converters;
using MvvmCross.Platform.Core;
using MvvmCross.Platform.Droid;
using MvvmCross.Platform.Droid.Platform;
using MvvmCross.Platform.IoC;
using MvvmCross.Platform.Platform;
using QuasaDex.Resources.App.UI.Droid;
using QuasaDex.Resources.Droid;
using QuasaDex.Core.Core;
using EvraLio.Core;
using Android.Graphics;
using MvvmCross.Droid.Views;
using EvraLio.UI.Droid;
using EvraLio.UI.Droid.BindingConverters;
using EvraLio.Shared;
using MvvmCross.Plugins.File.Droid;
using Newtonsoft.Json;
using QuasaDex.Implicit.Misc.Droid;
using QuasaDex.Implicit.Misc.Core;
using System.Collections.Generic;
using MvvmCross.Plugins.File;
using QuasaDex.Misc.Core;
using QuasaDex.Core.Droid;
using QuasaDex.Resources.Core.Formatter;
using QuasaDex.Widgets.Droid;
using QuasaDex.Notifications.Core;
using QuasaDex.Notifications.Droid;

using AndroidConfigurationManager = Android.Content.Res.Configuration;
using MvvmCross.Binding.Droid.Target;
using Com.Airbnb.Lottie;

namespace EvraLio.UI.Droid
{
    public class Setup : NMAndroidSetup
    {
        public Setup(Context applicationContext) : base(applicationContext) { }

        protected override IMvxApplication CreateApp()
        {
            return new App();
        }

        protected override void InitializePlatformServices()
        {
            base.InitializePlatformServices();

            // RegisterType builds a new instance on each resolve, while the singletons below are
            // built on first resolve and then shared.
            Mvx.RegisterType<IConfigurationService, ConfigurationService>();
            Mvx.RegisterType<IAssetService, AssetService>();
            Mvx.RegisterType<IAppLaunchService, AppLaunchService>();
            Mvx.RegisterType<INMAudioPlayerService, NMAudioPlayerService>();

            Mvx.LazyConstructAndRegisterSingleton<IPdfGeneratorService, PdfGeneratorService>();
            Mvx.LazyConstructAndRegisterSingleton<ISharingService, SharingService>();
            Mvx.LazyConstructAndRegisterSingleton<INMDeviceScreenAutoLockService, NMDeviceScreenAutoLockService>();
            Mvx.LazyConstructAndRegisterSingleton<INMAttributedStringConfigurationService, AttributedStringConfigurationService>();
            Mvx.LazyConstructAndRegisterSingleton<ICustomAlertService, CustomAlertService>();
            Mvx.LazyConstructAndRegisterSingleton<IPasswordGeneratorService, PasswordGeneratorService>();

            // One lazy creator backs both registrations, so the two interfaces resolve to the same
            // background job service instance instead of two separate ones.
            var singletonCreator = new MvxLazySingletonCreator(typeof(NMBackgroundJobExecutionService));
            Mvx.LazyConstructAndRegisterSingleton(() => singletonCreator.Instance as INMBackgroundJobExecutionService);
            Mvx.LazyConstructAndRegisterSingleton(() => singletonCreator.Instance as INMBackgroundJobExecutionServiceDroid);
        }

        protected override void FillTargetFactories(IMvxTargetBindingFactoryRegistry registry)
        {
            base.FillTargetFactories(registry);
            // Each factory adds a named binding target for one widget type, usable by that name in
            // layout bindings. One type may have several, as EditText has three and SeekBar two.
            registry.RegisterFactory(new MvxCustomBindingFactory<EditText>("DoneAction", (view) => new NMEditTextDoneActionCommandBinding(view)));
            registry.RegisterFactory(new MvxCustomBindingFactory<LottieAnimationView>("AssetName", (view) => new NMLottieAnimationAssetNameBinding(view)));
            registry.RegisterFactory(new MvxCustomBindingFactory<TextView>("MaxLines", (view) => new NMMaxLinesBinding(view)));
            registry.RegisterFactory(new MvxCustomBindingFactory<SeekBar>("ProgressChange", (view) => new SeekbarProgressChangedCommandBinding(view)));
            registry.RegisterFactory(new MvxCustomBindingFactory<SeekBar>("ProgressSelected", (view) => new SeekbarProgressSelectedCommandBinding(view)));
            registry.RegisterFactory(new MvxCustomBindingFactory<EditText>("TextWithNullTag", (view) => new TextWithNullTagBinding(view)));
            registry.RegisterFactory(new MvxCustomBindingFactory<EditText>("TextWithNullTagChange", (view) => new TextWithNullTagChangeBinding(view)));
        }

        protected override IMvxAndroidViewsContainer CreateViewsContainer(Context applicationContext)
        {
            return new ViewsContainer(applicationContext);
        }

        protected override void InitializeLastChance()
        {
            base.InitializeLastChance();
            // The callback runs once the Android notification configuration service is registered,
            // or at once if it already is. It turns on ring and LED light and hands the service
            // the action categories.
            Mvx.CallbackWhenRegistered<INMNotificationConfigurationServiceAndroid>(service =>
            {
                service.Ring = true;
                service.ShowLedLight = true;
                service.ActionCategories = GetActionCategories();
            });
            // Channel setup uses the application context from IMvxAndroidGlobals and the same
            // categories as the callback above.
            SetupNotificationChannels();
        }

        protected override IMvxTrace CreateDebugTrace()
        {
            // Debug tracing goes to NoLogOutputTrace instead of the base default.
            return new NoLogOutputTrace();
        }

		private void SetupNotificationChannels()
		{
            NMNotificationHelper.HandleActionCategoryConfigsMigration(Mvx.Resolve<IMvxAndroidGlobals>().ApplicationContext, GetActionCategories());
		}

        /// <summary>
        /// Builds a new list on each call, once for the notification service and once for channel
        /// migration. The list holds a single category whose identifier list contains only its own
        /// name and which has no actions.
        /// </summary>
        private IList<NMNotificationActionCategoryConfig> GetActionCategories()
        {
            var context = Mvx.Resolve<IMvxAndroidGlobals>().ApplicationContext;
            var actionCategories = new List<NMNotificationActionCategoryConfig>
            {
                new NMNotificationActionCategoryConfig("REMINDERS", 0)
                {
                    // The channel name is read from a localized string through the application
                    // context, so it follows the device language.
                    Identifiers = new List<string>{ "REMINDERS" },
                    ChannelName = context.GetString(Resource.String.notification_channel_reminder),
                    Actions = new List<NMNotificationActionConfig>()
                }
            };
            return actionCategories;
        }
    }
}
