/*
 * Picks one of three demos from the first command-line argument and runs it: the notifications
 * example, the security example, or the app itself on a Phone that reads commands from standard
 * input and writes to standard output. Any other word prints the usage line and exits with code 2.
 */
using System;
using System.Threading.Tasks;
using Android.StandIn;

namespace Example
{
    public static class Program
    {
        public static async Task<int> Main(string[] args)
        {
            // An argument starting with -- is an option rather than a mode, so `--data d` alone
            // still picks "app", as do no arguments at all.
            var what = args.Length > 0 && !args[0].StartsWith("--") ? args[0] : "app";
            switch (what)
            {
                case "notifications":
                    await NotificationsExample.Run();
                    return 0;
                case "security":
                    await SecurityExample.Run();
                    return 0;
                case "app":
                    // The app on the stand-in phone, its data in the folder given with --data (else a new temporary one).
                    var data = Array.IndexOf(args, "--data");
                    // When --data is the last argument no folder follows it, so null is passed
                    // just as if --data were absent.
                    var phone = new Phone(data >= 0 && data + 1 < args.Length ? args[data + 1] : null);
                    phone.Start(typeof(EvraLio.UI.Droid.Setup).Assembly);
                    phone.Run(Console.In, Console.Out);
                    return 0;
                default:
                    Console.Error.WriteLine("usage: dotnet run --project example [-- app [--data <folder>]|notifications|security]");
                    return 2;
            }
        }
    }
}
