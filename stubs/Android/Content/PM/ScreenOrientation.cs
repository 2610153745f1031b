// Part of the Android stand-in: screen orientations.
namespace Android.Content.PM
{
    public enum ScreenOrientation
    {
        Portrait = 1
    }
}
