/*
 * Dialog-themed activity that shows an awarded achievement: once the base class has created it, it
 * inflates its layout and then adjusts two views in it, setting the background image height and
 * configuring the confetti animation. The views are looked up only after SetContentView, because
 * before that call they do not exist.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Com.Airbnb.Lottie;
using QuasaDex.Core.Droid;
using EvraLio.Core;

namespace EvraLio.UI.Droid
{
    #region AchievementAwardedView
    [Activity(Theme = "@style/Theme.EvraLio.Dialog")]
    public class AchievementAwardedView : NMAppCompatActivity<AchievementAwardedViewModel>
    {
        #region Overrides
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            this.SetContentView(UI.Resource.Layout.AchievementAwardedView);

            SetupUi();
        }
        #endregion

        #region Setup
        void SetupUi()
        {
            SetBackgroundImageHeight();
            SetupLottieAnimationView();
        }

        void SetBackgroundImageHeight()
        {
            // The 320 is passed through DpToPx, and its result is used as the layout height.
            this.FindViewById<ImageView>(UI.Resource.Id.AchievementAwardedView_BackgroundImage).LayoutParameters.Height = DimensionUtils.DpToPx(320);
        }

        void SetupLottieAnimationView()
        {
            // Lottie leaves merge paths off by default, and this call turns them on for the
            // confetti animation.
            this.FindViewById<LottieAnimationView>(UI.Resource.Id.AchievementAwardedView_ConfettiAnimation).EnableMergePathsForKitKatAndAbove(true);
        }
        #endregion
    }
    #endregion
}
