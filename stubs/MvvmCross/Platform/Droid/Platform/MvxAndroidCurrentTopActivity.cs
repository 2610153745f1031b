// Part of the MvvmCross replacement: the activity on top, as the Mvx activities report their life cycle.
using Android.App;

namespace MvvmCross.Platform.Droid.Platform
{
    public interface IMvxAndroidCurrentTopActivity
    {
        Activity Activity { get; }
    }

    public class MvxAndroidCurrentTopActivity : IMvxAndroidCurrentTopActivity
    {
        static Activity _current;

        public Activity Activity => _current;

        /// <summary>An activity that is created or resumed is on top.</summary>
        public static void OnActivityShown(Activity activity) => _current = activity;

        public static void OnActivityDestroyed(Activity activity)
        {
            if (_current == activity)
                _current = null;
        }
    }
}
