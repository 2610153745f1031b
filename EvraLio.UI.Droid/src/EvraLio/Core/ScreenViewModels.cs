/*
 * Screens with no state or commands of their own: the debug screen and three passcode screens.
 */
namespace EvraLio.Core
{
    #region More
    public class DebugViewModel : BaseViewModel
    {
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
