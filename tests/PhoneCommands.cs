using System.Linq;
using Android.StandIn;
using EvraLio.UI.Droid;

namespace Tests
{
    static class PhoneCommands
    {
        // Gives the phone each command in turn and returns the screen after the last.
        public static string Run(Phone phone, params string[] commands) => commands.Aggregate("", (_, command) => phone.Command(command));

        // Starts the app on a new phone, on the data folder given, shows its first screen and then gives it the commands.
        public static Phone StartApp(string data = null, params string[] commands)
        {
            var phone = new Phone(data);
            phone.Start(typeof(Setup).Assembly);
            Run(phone, commands.Prepend("screen").ToArray());
            return phone;
        }
    }
}
