/*
 * Starts the app's main launcher activity from anywhere in the app. It scans every loaded assembly
 * for the first creatable type whose Activity attribute sets MainLauncher, then fires an intent at
 * that type from the application context. If no such type is found, it logs an error through Mvx
 * and starts nothing.
 */
using Android.Content;
using MvvmCross.Platform;
using MvvmCross.Platform.Droid;
using MvvmCross.Platform.IoC;
using System;
using System.Linq;
using EvraLio.Core;

namespace EvraLio.UI.Droid
{
    public class AppLaunchService : IAppLaunchService
    {
        #region IAppLaunchService implementation

        public void LaunchApp()
        {
            var applicationContext = Mvx.Resolve<IMvxAndroidGlobals>().ApplicationContext;
            var launcherImplType = FindMainLauncherType();
            if (launcherImplType != null)
            {
                var intent = new Intent(applicationContext, launcherImplType);
                // NewTask is required because the intent is started from the application context
                // rather than from an activity; ClearTop removes activities above an existing
                // launcher instance.
                intent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop);
                applicationContext.StartActivity(intent);
            }
            else
            {
                Mvx.Error("Error launching app via IAppLaunchService: no main launcher activity found");
            }
        }

        #endregion

        #region Implementation

        private Type FindMainLauncherType()
        {
            var assemblies = AppDomain.CurrentDomain.GetAssemblies();
            foreach (var assembly in assemblies)
            {
                var activityTypes = assembly.CreatableTypes().WithAttribute<Android.App.ActivityAttribute>();
                // The false argument ignores inherited attributes, so a type matches only if it
                // declares MainLauncher itself.
                var mainActivityTypes = activityTypes.Where(activityType => activityType.GetCustomAttributes(typeof(Android.App.ActivityAttribute), false).Cast<Android.App.ActivityAttribute>().Any(attribute => attribute.MainLauncher));
                if (mainActivityTypes.Any())
                {
                    // The search stops at the first assembly with a match, in the order
                    // GetAssemblies returns them.
                    return mainActivityTypes.FirstOrDefault();
                }
            }
            return null;
        }

        #endregion
    }
}
