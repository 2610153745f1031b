// Part of the Android stand-in: android.os.Build.
namespace Android.OS
{
    public enum BuildVersionCodes
    {
        Kitkat = 19,
        M = 23,
        Q = 29
    }

    public static class Build
    {
        public static class VERSION
        {
            // The phone's Android version; lower it to run the code paths of older devices.
            public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.Q;
        }
    }
}
