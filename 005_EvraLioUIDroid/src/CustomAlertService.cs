using EvraLio.Core;

namespace EvraLio.UI.Droid
{
    /// <summary>
    /// Shows the app's alerts on the top activity.
    /// </summary>
    public class CustomAlertService : ICustomAlertService
    {
    }
}
