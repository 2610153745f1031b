// Part of the Android stand-in: android.util - the attributes a layout gives a view, the screen's
// metrics, dimension units and the log.
using System;

namespace Android.Util
{
    /// <summary>
    /// The attributes of one layout element. A null namespace matches any namespace, so
    /// GetAttributeValue(null, "MvxBind") finds local:MvxBind.
    /// </summary>
    public interface IAttributeSet
    {
        int AttributeCount { get; }

        string GetAttributeName(int index);

        string GetAttributeValue(int index);

        string GetAttributeValue(string namespaceUri, string name);

        /// <summary>The id of a "@type/name" value, looked up first in the assembly the layout came from.</summary>
        int GetAttributeResourceValue(string namespaceUri, string attribute, int defaultValue);
    }

    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; set; }
        public float ScaledDensity { get; set; }
        public int DensityDpi { get; set; }
        public int WidthPixels { get; set; }
        public int HeightPixels { get; set; }
    }

    public enum ComplexUnitType { Px = 0, Dip = 1, Sp = 2, Pt = 3, In = 4, Mm = 5 }

    public static class TypedValue
    {
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics)
        {
            switch (unit)
            {
                case ComplexUnitType.Dip: return value * metrics.Density;
                case ComplexUnitType.Sp: return value * metrics.ScaledDensity;
                case ComplexUnitType.Pt: return value * metrics.DensityDpi / 72f;
                case ComplexUnitType.In: return value * metrics.DensityDpi;
                case ComplexUnitType.Mm: return value * metrics.DensityDpi / 25.4f;
                default: return value;
            }
        }
    }

    /// <summary>The log goes to the debug output, not onto the phone's screen.</summary>
    public static class Log
    {
        static int Write(string level, string tag, string message)
        {
            System.Diagnostics.Debug.WriteLine($"{level}/{tag}: {message}");
            return 0;
        }

        public static int Verbose(string tag, string message) => Write("V", tag, message);
        public static int Debug(string tag, string message) => Write("D", tag, message);
        public static int Info(string tag, string message) => Write("I", tag, message);
        public static int Warn(string tag, string message) => Write("W", tag, message);
        public static int Error(string tag, string message) => Write("E", tag, message);
    }
}
