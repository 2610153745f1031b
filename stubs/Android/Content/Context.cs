// Part of the Android stand-in: the context.
using System;
using Android.Runtime;
using Android.StandIn;

namespace Android.Content
{
    public abstract partial class Context : Java.Lang.Object
    {
        protected Context() { }

        protected Context(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public Phone Phone => Phone.Current;

        public virtual Context ApplicationContext => Android.App.Application.Context;

        public virtual string PackageName => Phone.PackageName;

        public virtual Java.Lang.Object GetSystemService(string name) => Phone.GetSystemService(name);
    }

    public partial class ContextWrapper : Context
    {
        public ContextWrapper() { }

        public ContextWrapper(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }
}
