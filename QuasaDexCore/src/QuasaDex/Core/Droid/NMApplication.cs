/*
 * Abstract Android application base; its one constructor passes the JNI handle and its ownership
 * to the base class.
 */
using System;
using Android.App;
using Android.Runtime;

namespace QuasaDex.Core.Droid
{
	#region NMApplication
	public abstract class NMApplication : Application
	{
		protected NMApplication(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
		{
		}
	}
	#endregion
}
