/*
 * Declares the Android application class with app data backup turned off; construction and
 * OnCreate pass straight through to NMApplication.
 */
using Android.App;
using Android.Content;
using Android.Runtime;
using QuasaDex.Core.Droid;

namespace EvraLio.UI.Droid
{
    [Application(AllowBackup = false)]
    public class EvraLioApplication : NMApplication
    {
        public EvraLioApplication(System.IntPtr handle, JniHandleOwnership transfer)
            : base(handle, transfer)
		{
        }

        public override void OnCreate()
        {
            base.OnCreate();
        }
    }
}
