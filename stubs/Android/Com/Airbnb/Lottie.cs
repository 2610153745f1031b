// Part of the Android stand-in: the Lottie animation view.
using Android.Content;
using Android.StandIn;
using Android.Util;
using Android.Widget;

namespace Com.Airbnb.Lottie
{
    public class LottieAnimationView : ImageView
    {
        public LottieAnimationView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            if ((attrs as LayoutAttributes)?.Get("lottie_fileName") is string name)
                SetAnimation(name);
            IsAnimating = (attrs as LayoutAttributes)?.Get("lottie_autoPlay") == "true";
        }

        internal string AnimationName { get; private set; }

        internal bool IsAnimating { get; private set; }

        // Shows an animation of the assets; one that is not there is an IOException.
        public void SetAnimation(string assetName)
        {
            using (Context.Assets.Open(assetName))
                AnimationName = assetName;
        }

        public void PlayAnimation() => IsAnimating = true;

        public void EnableMergePathsForKitKatAndAbove(bool enable) { }
    }
}
