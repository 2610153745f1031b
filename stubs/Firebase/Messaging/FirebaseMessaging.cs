// Part of the Firebase stand-in: the device's push token.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Android.StandIn;

namespace Firebase.Messaging
{
    public class FirebaseMessaging : Java.Lang.Object
    {
        static readonly object TokenLock = new object();

        FirebaseMessaging() { }

        public static FirebaseMessaging Instance { get; } = new FirebaseMessaging();

        static string TokenFile => Path.Combine(Phone.Current.DataFolder, "firebase_messaging_token");

        // A test may hold the token back, as a slow network would.
        public static Task Network { get; set; } = Task.CompletedTask;

        public async Task<string> GetToken()
        {
            await Network;
            lock (TokenLock)
            {
                // The token is made up locally and kept in a file until DeleteToken removes it.
                // Real Firebase gets the token from its servers.
                if (!File.Exists(TokenFile))
                    File.WriteAllText(TokenFile, Convert.ToHexString(RandomNumberGenerator.GetBytes(8)).ToLowerInvariant()
                        + ":APA91b" + Convert.ToBase64String(RandomNumberGenerator.GetBytes(48)).Replace('+', '-').Replace('/', '_'));
                return File.ReadAllText(TokenFile);
            }
        }

        public Task DeleteToken()
        {
            lock (TokenLock)
                File.Delete(TokenFile);
            return Task.CompletedTask;
        }
    }
}
