// Part of the Android stand-in: services and [Service].
using System;
using Android.Content;

namespace Android.App
{
    public abstract class Service : ContextWrapper
    {
        // Gets each intent the phone starts the service with.
        public virtual void OnStartCommand(Intent intent) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public bool Exported { get; set; }
    }
}
