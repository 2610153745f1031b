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

        public MvxColor(uint argb) : this((int)(argb >> 16), (int)(argb >> 8), (int)argb, (int)(argb >> 24)) { }

        public int R { get; }

        public int G { get; }

        public int B { get; }

        public int A { get; }

        public int ARGB => A << 24 | R << 16 | G << 8 | B;

        public override bool Equals(object obj) => obj is MvxColor other && other.ARGB == ARGB;

        public override int GetHashCode() => ARGB;

        public override string ToString() => "#" + ((uint)ARGB).ToString("X8");
    }
}
