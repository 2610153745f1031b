// Part of the Android stand-in: Xamarin.Android's binding attributes and handle types.
using System;

namespace Android.Runtime
{
    /// <summary>
    /// Xamarin.Android also has TransferLocalRef and TransferGlobalRef; this stub has only
    /// DoNotTransfer.
    /// </summary>
    public enum JniHandleOwnership
    {
        DoNotTransfer = 0
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name) { Name = name; }

        public string Name { get; }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public sealed class PreserveAttribute : Attribute
    {
        public bool AllMembers { get; set; }
    }
}
