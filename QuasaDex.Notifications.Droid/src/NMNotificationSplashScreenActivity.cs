using MvvmCross.Droid.Views;

namespace QuasaDex.Notifications.Droid
{
    #region NMNotificationSplashScreenActivity
    /// <summary>
    /// Splash screen that starts the app through its setup and, when a tapped notification started
    /// it (action CLICK_NOTIFICATION), then publishes the notification's NMNotificationMessage.
    /// </summary>
    public abstract class NMNotificationSplashScreenActivity : MvxSplashScreenActivity
    {
        protected NMNotificationSplashScreenActivity(int resourceId) : base(resourceId)
        {
        }

        #region MvxSplashScreenActivity
        /// <summary>
        /// The message goes out after the app has started, so the app's subscriptions exist.
        /// </summary>
        public override void InitializationComplete()
        {
            base.InitializationComplete();

            NMNotificationHelper.PublishNotificationMessage(this, Intent);
        }
        #endregion
    }
    #endregion
}
