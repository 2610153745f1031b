// Part of the Android stand-in: the screen orientations an activity can ask for.
namespace Android.Content.PM
{
    public enum ScreenOrientation
    {
        Portrait = 1
    }
}
