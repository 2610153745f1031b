// Part of the Android stand-in: AndroidX's colour helpers.
namespace AndroidX.Core.Graphics
{
    public static class ColorUtils
    {
        public static int SetAlphaComponent(int color, int alpha) => (color & 0x00FFFFFF) | (alpha << 24);
    }
}
