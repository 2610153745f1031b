/*
 * Adjusts the intent used to open a view model's activity. For the authentication,
 * create-passcode, super-passcode and root view models, it makes the activity start a fresh task
 * with the existing back stack cleared. Intents for other view models are left unchanged.
 */
using Android.Content;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Views;
using EvraLio.Core;

namespace EvraLio.UI.Droid
{
    public class ViewsContainer : MvxAndroidViewsContainer
    {
        #region Constructor

        public ViewsContainer(Context context) : base(context) { }

        #endregion

        #region Abstract method implementations

        protected override void AdjustIntentForPresentation(Intent intent, MvxViewModelRequest request)
        {
            switch (request.ViewModelType)
            {
                // Exact type matches only; the stacked cases share one body.
                case System.Type authenticationViewModelType when authenticationViewModelType == typeof(AuthenticationViewModel):
                case System.Type createPasscodeViewModelType when createPasscodeViewModelType == typeof(CreatePasscodeViewModel):
                case System.Type superPasscodeViewModelType when superPasscodeViewModelType == typeof(SuperPasscodeViewModel):
                case System.Type rootViewModelType when rootViewModelType == typeof(RootViewModel):
                    // SetFlags replaces all flags already on the intent instead of adding to them.
                    intent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
                    break;
                default:
                    break;
            }
        }

        #endregion
    }
}
