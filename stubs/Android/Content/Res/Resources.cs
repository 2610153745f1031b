// Part of the Android stand-in: the app's resources and assets.
using System;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Android.Graphics;
using Android.StandIn;
using Android.Util;

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        public class NotFoundException : Exception
        {
            public NotFoundException(string message) : base(message) { }
        }

        public Resources(DisplayMetrics metrics) { DisplayMetrics = metrics; }

        public static Resources System => Phone.Current.Resources;

        public DisplayMetrics DisplayMetrics { get; }

        public AssetManager Assets => Phone.Current.Assets;

        public string GetString(int id) => ResourceRegistry.GetString(id);

        public Color GetColor(int id)
        {
            var entry = ResourceRegistry.Find(id);
            if (entry?.Assembly == typeof(Resources).Assembly)
                return new Color(Android.Resource.Color.Values[entry.Name]);
            var (assembly, element) = ResourceRegistry.GetValue(id);
            var reference = ResourceRegistry.GetId(element.Value.Trim(), assembly);
            return reference != 0 ? GetColor(reference) : Color.Parse(element.Value);
        }

        public int GetDimensionPixelSize(int id)
        {
            var (assembly, element) = ResourceRegistry.GetValue(id);
            var reference = ResourceRegistry.GetId(element.Value.Trim(), assembly);
            var size = reference != 0 ? GetDimensionPixelSize(reference) : ParseDimension(element.Value);
            return size == 0 ? 0 : Math.Max(1, (int)(size + 0.5f));
        }

        // A dimension such as "16dp", "14sp" or "2px" in pixels.
        internal float ParseDimension(string text)
        {
            var match = Regex.Match(text.Trim(), @"^(-?[\d.]+)(dp|dip|sp|px)?$");
            if (!match.Success)
                throw new NotFoundException("Not a dimension: " + text);
            var unit = match.Groups[2].Value == "sp" ? ComplexUnitType.Sp : match.Groups[2].Value.StartsWith("d") ? ComplexUnitType.Dip : ComplexUnitType.Px;
            return TypedValue.ApplyDimension(unit, float.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture), DisplayMetrics);
        }

        // The id of a resource by name ("name" or "type/name"); 0 if there is none.
        public int GetIdentifier(string name, string defType, string defPackage)
        {
            var parts = name.Split('/');
            return ResourceRegistry.GetId(parts.Length > 1 ? parts[0] : defType, parts[parts.Length - 1], defPackage);
        }
    }

    public class Configuration : Java.Lang.Object { }

    public class AssetManager : Java.Lang.Object
    {
        public Stream Open(string fileName) => ResourceRegistry.OpenAsset(fileName) ?? throw new Java.IO.IOException(fileName);

        public AssetFileDescriptor OpenFd(string fileName)
        {
            using (var stream = Open(fileName))
                return new AssetFileDescriptor(fileName, stream.Length);
        }
    }

    public class AssetFileDescriptor : Java.Lang.Object
    {
        internal AssetFileDescriptor(string assetName, long length)
        {
            FileDescriptor = new Java.IO.FileDescriptor(assetName);
            Length = length;
        }

        public Java.IO.FileDescriptor FileDescriptor { get; }

        public long StartOffset => 0;

        public long Length { get; }

        public void Close() { }
    }
}
