// Part of the MvvmCross replacement: the top activity.
using Android.App;
using Android.StandIn;

namespace MvvmCross.Platform.Droid.Platform
{
    public interface IMvxAndroidCurrentTopActivity
    {
        Activity Activity { get; }
    }

    public class MvxAndroidCurrentTopActivity : IMvxAndroidCurrentTopActivity
    {
        public Activity Activity => Phone.Current.TopActivity;
    }
}
