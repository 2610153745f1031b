using System.Linq;
using Android.StandIn;

namespace Tests
{
    static class PhoneCommands
    {
        // Gives the phone each command in turn and returns the screen after the last.
        public static string Run(Phone phone, params string[] commands) => commands.Aggregate("", (_, command) => phone.Command(command));
    }
}
