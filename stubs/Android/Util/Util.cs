// Part of the Android stand-in: android.util - attributes and display metrics.
namespace Android.Util
{
    // A null namespace matches any, so GetAttributeValue(null, "MvxBind") finds local:MvxBind; a
    // resource value ("@layout/x") is looked up first in the assembly the layout came from.
    public interface IAttributeSet
    {
        string GetAttributeValue(string namespaceUri, string name);

        int GetAttributeResourceValue(string namespaceUri, string attribute, int defaultValue);
    }

    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; set; }
        public float ScaledDensity { get; set; }
    }

    public enum ComplexUnitType { Px = 0, Dip = 1, Sp = 2 }

    public static class TypedValue
    {
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics) =>
            unit == ComplexUnitType.Dip ? value * metrics.Density : unit == ComplexUnitType.Sp ? value * metrics.ScaledDensity : value;
    }
}
