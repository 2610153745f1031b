// Part of the MvvmCross replacement: the splash screen activity that runs the setup and starts the app.
using Android.App;
using Android.OS;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Platform;
using MvvmCross.Platform;

namespace MvvmCross.Droid.Views
{
    public abstract class MvxSplashScreenActivity : Activity
    {
        protected const int NoContent = 0;
        readonly int _resourceId;

        protected MvxSplashScreenActivity(int resourceId = NoContent)
        {
            _resourceId = resourceId;
        }

        /// <summary>
        /// This stub runs the setup synchronously on the UI thread in OnCreate, while MvvmCross
        /// initializes from the splash screen in the background and calls InitializationComplete
        /// when that finishes.
        /// </summary>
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
}
