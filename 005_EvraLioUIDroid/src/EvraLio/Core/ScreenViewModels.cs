using MvvmCross.Core.ViewModels;

namespace EvraLio.Core
{
    #region More
    /// <summary>
    /// Sections of information texts.
    /// </summary>
    public class InfoViewModel : BaseViewModel
    {
    }

    /// <summary>
    /// Yes/no questions of the selected question type.
    /// </summary>
    public class QuickTestViewModel : BaseViewModel
    {
        public object SelectedQuestionType { get; protected set; }
    }

    public class RelaxationExerciseViewModel : BaseViewModel
    {
    }

    public class DoctorsReportViewModel : BaseViewModel
    {
    }

    public class DatabaseExportViewModel : BaseViewModel
    {
    }

    public class MedicalDisclaimerViewModel : BaseViewModel
    {
    }

    public class DebugViewModel : BaseViewModel
    {
    }

    /// <summary>
    /// A web page of the app's assets, shown with its title.
    /// </summary>
    public class WebViewViewModel : BaseViewModel
    {
        public string Url { get; protected set; }

        public IMvxCommand CloseCommand { get; protected set; }
    }
    #endregion

    #region Passcode
    public class AuthenticationViewModel : BaseViewModel
    {
    }

    public class CreatePasscodeViewModel : BaseViewModel
    {
    }

    public class SuperPasscodeViewModel : BaseViewModel
    {
    }
    #endregion
}
