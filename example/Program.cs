using System;
using System.Threading.Tasks;

namespace Example
{
    public static class Program
    {
        public static async Task<int> Main(string[] args)
        {
            var what = args.Length > 0 ? args[0] : "app";
            switch (what)
            {
                case "notifications":
                    await NotificationsExample.Run();
                    return 0;
                case "security":
                    await SecurityExample.Run();
                    return 0;
                default:
                    Console.Error.WriteLine("usage: dotnet run --project example [-- notifications|security]");
                    return 2;
            }
        }
    }
}
