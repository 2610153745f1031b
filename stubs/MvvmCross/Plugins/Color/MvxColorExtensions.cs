// Part of the MvvmCross replacement: the colour plug-in's Android half.
using MvvmCross.Platform.UI;

namespace MvvmCross.Plugins.Color.Droid
{
    public static class MvxColorExtensions
    {
        public static Android.Graphics.Color ToAndroidColor(this MvxColor color)
        {
            return new Android.Graphics.Color(color.R, color.G, color.B, color.A);
        }
    }
}
