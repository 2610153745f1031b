// Part of the MvvmCross replacement: a platform-neutral colour.
namespace MvvmCross.Platform.UI
{
    public class MvxColor
    {
        public MvxColor(int red, int green, int blue, int alpha = 255)
        {
            R = red & 255;
            G = green & 255;
            B = blue & 255;
            A = alpha & 255;
        }

        public int R { get; }

        public int G { get; }

        public int B { get; }

        public int A { get; }
    }
}
