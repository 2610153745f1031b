// Part of the Android stand-in: the Lottie animation view. Nothing moves on the text screen: the
// view keeps which animation (an asset) it shows and whether it plays.
using Android.Content;
using Android.StandIn;
using Android.Util;
using Android.Widget;

namespace Com.Airbnb.Lottie
{
    public class LottieAnimationView : ImageView
    {
        public LottieAnimationView(Context context) : base(context) { }

        public LottieAnimationView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            if (attrs is LayoutAttributes a)
            {
                if (a.Get("lottie_fileName") is string name)
                    SetAnimation(name);
                IsAnimating = a.Get("lottie_autoPlay") == "true";
            }
        }

        /// <summary>The asset of the animation shown.</summary>
        public string AnimationName { get; private set; }

        public bool IsAnimating { get; private set; }

        public float Progress { get; set; }

        public bool MergePathsEnabled { get; private set; }

        /// <summary>Shows an animation of the assets; an asset that is not there is an IOException.</summary>
        public void SetAnimation(string assetName)
        {
            using (Context.Assets.Open(assetName))
                AnimationName = assetName;
            Progress = 0;
        }

        public void PlayAnimation() => IsAnimating = true;

        public void PauseAnimation() => IsAnimating = false;

        public void CancelAnimation() => IsAnimating = false;

        public void EnableMergePathsForKitKatAndAbove(bool enable) => MergePathsEnabled = enable;
    }
}
