/*
 * Detail screen for the reminders view model that accepts presentation requests only for the
 * reminders page view model and takes its toolbar title from a string resource.
 */
using MvvmCross.Core.ViewModels;
using EvraLio.Core;

namespace EvraLio.UI.Droid
{
    public class RemindersView : AbstractDetailView<RemindersViewModel>
    {
        public override bool CanShowRequest(MvxViewModelRequest request)
        {
            switch (request.ViewModelType)
            {
                // The type is compared exactly, so subclasses of RemindersPageViewModel are
                // rejected.
                case System.Type remindersPageViewModelType when remindersPageViewModelType == typeof(RemindersPageViewModel):
                    return true;
                default:
                    return false;
            }
        }

        #region Implementation

        protected override void SetupToolbar()
        {
            Title = Resources.GetString(Resource.String.reminders_toolbar_title);
        }

        #endregion
    }
}
