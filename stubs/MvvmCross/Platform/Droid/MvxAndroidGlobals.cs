// Part of the MvvmCross replacement: what the Android setup tells the app about itself.
using Android.Content;

namespace MvvmCross.Platform.Droid
{
    public interface IMvxAndroidGlobals
    {
        Context ApplicationContext { get; }
    }
}
