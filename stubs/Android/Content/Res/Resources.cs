// Part of the Android stand-in: the app's resources (strings, colours, dimensions, arrays, ids) as
// the phone's German locale sees them, and its assets.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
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

        /// <summary>The resources of the phone the code runs on.</summary>
        public static Resources System => Phone.Current.Resources;

        public DisplayMetrics DisplayMetrics { get; }

        public AssetManager Assets => Phone.Current.Assets;

        public string GetString(int id) => ResourceRegistry.GetString(id);

        public string GetString(int id, params object[] formatArgs) => ResourceRegistry.Format(GetString(id), formatArgs);

        public string GetText(int id) => GetString(id);

        public string[] GetStringArray(int id)
        {
            var (assembly, element) = ResourceRegistry.GetValue(id);
            return element.Elements("item").Select(item => ResourceRegistry.StringValue(item.Value, assembly)).ToArray();
        }

        public Color GetColor(int id)
        {
            var entry = ResourceRegistry.Find(id);
            if (entry != null && entry.Assembly == typeof(Resources).Assembly)
                return new Color(Android.Resource.Color.Values[entry.Name]);
            var (assembly, element) = ResourceRegistry.GetValue(id);
            var reference = ResourceRegistry.GetId(element.Value.Trim(), assembly);
            return reference != 0 ? GetColor(reference) : Color.ParseColor(element.Value);
        }

        public float GetDimension(int id)
        {
            var (assembly, element) = ResourceRegistry.GetValue(id);
            var reference = ResourceRegistry.GetId(element.Value.Trim(), assembly);
            return reference != 0 ? GetDimension(reference) : ParseDimension(element.Value);
        }

        public int GetDimensionPixelSize(int id)
        {
            var size = GetDimension(id);
            return size == 0 ? 0 : Math.Max(1, (int)(size + 0.5f));
        }

        public int GetDimensionPixelOffset(int id) => (int)GetDimension(id);

        /// <summary>A dimension such as "16dp", "14sp" or "2px" in pixels.</summary>
        public float ParseDimension(string text)
        {
            var match = Regex.Match(text.Trim(), @"^(-?[\d.]+)\s*(dp|dip|sp|px|pt|in|mm)?$");
            if (!match.Success)
                throw new NotFoundException("Not a dimension: " + text);
            var value = float.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture);
            var unit = match.Groups[2].Value switch
            {
                "dp" or "dip" => ComplexUnitType.Dip, "sp" => ComplexUnitType.Sp, "pt" => ComplexUnitType.Pt,
                "in" => ComplexUnitType.In, "mm" => ComplexUnitType.Mm, _ => ComplexUnitType.Px
            };
            return TypedValue.ApplyDimension(unit, value, DisplayMetrics);
        }

        /// <summary>The id of a resource by name ("name", "type/name" or "package:type/name"); 0 if there is none.</summary>
        public int GetIdentifier(string name, string defType, string defPackage)
        {
            var match = Regex.Match(name, @"^(?:([\w.]+):)?(?:([\w-]+)/)?([\w.]+)$");
            if (!match.Success)
                return 0;
            var package = match.Groups[1].Success ? match.Groups[1].Value : defPackage;
            return ResourceRegistry.GetId(match.Groups[2].Success ? match.Groups[2].Value : defType, match.Groups[3].Value, package);
        }

        public string GetResourceEntryName(int id) => ResourceRegistry.GetName(id) ?? throw new NotFoundException("Resource ID #0x" + id.ToString("x"));
    }

    /// <summary>The phone's configuration (locale, orientation); the app names it only.</summary>
    public class Configuration : Java.Lang.Object { }

    public class AssetManager : Java.Lang.Object
    {
        /// <summary>An asset of the app or a library; an IOException if there is none.</summary>
        public Stream Open(string fileName) => ResourceRegistry.OpenAsset(fileName) ?? throw new Java.IO.IOException(fileName);

        public string[] List(string path) => ResourceRegistry.ListAssets(path);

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
            AssetName = assetName;
            Length = length;
        }

        /// <summary>The asset the descriptor is for.</summary>
        public string AssetName { get; }

        public Java.IO.FileDescriptor FileDescriptor => new Java.IO.FileDescriptor(AssetName);

        public long StartOffset => 0;

        public long Length { get; }

        public void Close() { }
    }
}
