// Part of the Android stand-in: the package manager's information about the app.
using System.Reflection;
using Android.Content.PM;

namespace Android.Content
{
    public abstract partial class Context
    {
        public PackageManager PackageManager => new PackageManager();
    }
}

namespace Android.Content.PM
{
    public enum PackageInfoFlags
    {
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string VersionName { get; internal set; }
    }

    public class PackageManager : Java.Lang.Object
    {
        // The phone has the one app installed, so any name gives its package.
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            var assembly = Android.App.Application.Context.GetType().Assembly;
            var version = assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion ?? assembly.GetName().Version.ToString(3);
            return new PackageInfo { VersionName = version.Split('+')[0] };
        }
    }
}
