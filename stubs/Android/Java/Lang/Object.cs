// Part of the Android stand-in: java.lang.Object.
using System;
using Android.Runtime;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        public Object() { }

        public Object(IntPtr handle, JniHandleOwnership transfer)
        {
            Handle = handle;
        }

        public IntPtr Handle { get; private set; }

        /// <summary>
        /// Does nothing here; Xamarin's Dispose releases the reference to the Java object.
        /// </summary>
        public virtual void Dispose() { }
    }
}
