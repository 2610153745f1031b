using Android.App;
using EvraLio.Core;
using MvvmCross.Platform;
using MvvmCross.Platform.Droid.Platform;

namespace EvraLio.UI.Droid
{
    /// <summary>
    /// Shows the app's alerts on the top activity.
    /// </summary>
    public class CustomAlertService : ICustomAlertService
    {
        public void ShowAlert(string message)
        {
            new AlertDialog.Builder(Mvx.Resolve<IMvxAndroidCurrentTopActivity>().Activity).SetMessage(message).SetPositiveButton("OK", delegate { }).Show();
        }
    }
}
