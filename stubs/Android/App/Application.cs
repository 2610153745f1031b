// Part of the Android stand-in: the application object.
using System;
using Android.Content;
using Android.Runtime;

namespace Android.App
{
    public partial class Application : ContextWrapper
    {
        public Application() { }

        public Application(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public static Context Context { get; set; }

        public override Context ApplicationContext => this;

        public virtual void OnCreate() { }
    }
}
