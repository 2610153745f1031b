/*
 * Runs the security plugin's services one after another on a Phone host and prints each outcome
 * under German labels: text encryption and decryption, encrypted preferences plus a search of the
 * data folder for the stored value in plain text, fingerprint authorization, a fingerprint-guarded
 * keychain, a certificate loaded from the assets, and a SHA-1 hash. StartHost has to run first,
 * because it resets the Mvx container, starts the phone and registers the platform singletons
 * before the plugin is loaded. Each fingerprint call returns a task that stays open until a scan
 * is answered, and AnswerScans settles it by relaying typed lines to the phone.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.StandIn;
using AndroidX.Fragment.App;
using MvvmCross.Platform;
using MvvmCross.Platform.Droid;
using MvvmCross.Platform.Droid.Platform;
using MvvmCross.Platform.Plugins;
using QuasaDex.Data.Core.UserPreferences;
using QuasaDex.Data.Droid.UserPreferences;
using QuasaDex.Security.Core.Certificates;
using QuasaDex.Security.Core.Fingerprint;
using QuasaDex.Security.Core.Hashes;
using QuasaDex.Security.Core.Keychain;
using QuasaDex.Security.Core.SecureStorage;
using QuasaDex.Security.Droid.Encryption;
using QuasaDex.Security.Shared.Certificates;

namespace Example
{
    // The security library as an app uses it. Fingerprint scans wait for `finger ok|bad|cancel` on
    // standard input; when the input has ended, the finger is ok.
    public static class SecurityExample
    {
        public static async Task Run()
        {
            var phone = StartHost();

            Console.WriteLine("Text verschlüsseln:");
            // The encrypted result carries the cipher text together with its initialization
            // vector, and Decrypt is handed that same object, so the two travel together.
            var encrypted = Mvx.Resolve<INMKeystoreService>().Encrypt("Migräne seit dem Morgen, Stärke 7");
            Console.WriteLine("  verschlüsselt: " + Convert.ToBase64String(encrypted.Data) + " (IV " + Convert.ToBase64String(encrypted.InitializationVector) + ")");
            Console.WriteLine("  entschlüsselt: " + Mvx.Resolve<INMKeystoreService>().Decrypt(encrypted));

            Console.WriteLine("Sichere Einstellungen:");
            var secure = Mvx.Resolve<INMSecureUserPreferencesService>();
            secure.PutString("Arzt", "Dr. Beispielfrau");
            secure.PutInt("Berichtstage", 30);
            secure.PutBool("Erinnerungen", true);
            Console.WriteLine("  Arzt=" + secure.GetString("Arzt") + ", Berichtstage=" + secure.GetInt("Berichtstage", 0) + ", Erinnerungen=" + secure.GetBool("Erinnerungen", false));
            // Reads every file under the phone's data folder as text and looks for the value just
            // stored; a hit means the secure preferences wrote it unencrypted. The query is lazy,
            // so the files are read once for Any and again for Join.
            var plain = Directory.EnumerateFiles(phone.DataFolder, "*", SearchOption.AllDirectories).Where(f => File.ReadAllText(f).Contains("Dr. Beispielfrau"));
            Console.WriteLine("  im Klartext im Datenordner: " + (plain.Any() ? string.Join(", ", plain) : "nirgends"));

            Console.WriteLine("Fingerabdruck:");
            var fingerprint = Mvx.Resolve<INMFingerprintService>();
            Console.WriteLine("  Sensor: " + fingerprint.FingerprintHardwareState + ", Biometrie: " + fingerprint.BiometryType);
            // The authorization task finishes only after a scan is answered, so AnswerScans must
            // run before Result is read, otherwise Result would block.
            var authorization = fingerprint.RequestFingerprintAuthorization("Zum Entsperren Finger auflegen", CancellationToken.None);
            await AnswerScans(phone, authorization);
            Console.WriteLine("  Anmeldung: " + (authorization.Result ? "erlaubt" : "abgelehnt"));
            var keychain = Mvx.Resolve<INMFingerprintKeychainService>();
            Console.WriteLine("  Schlüsselbund nutzbar: " + keychain.CanAccessKeychain);
            // Saving and loading each wait for their own scan; one catch covers both calls, so a
            // failed save skips the load.
            try
            {
                await AnswerScans(phone, keychain.SavePassword("Datenexport", "Kopfweh-2024!", CancellationToken.None));
                Console.WriteLine("  Passwort gespeichert");
                var password = keychain.LoadPassword("Datenexport", CancellationToken.None);
                await AnswerScans(phone, password);
                Console.WriteLine("  Passwort geladen: " + password.Result);
            }
            catch (NMKeychainAccessException exception)
            {
                Console.WriteLine("  Schlüsselbund: " + exception.Message);
            }

            Console.WriteLine("Zertifikat aus den Assets:");
            // The certificate file is looked up by name among the app's assets.
            var certificate = Mvx.Resolve<INMCertificateLoaderService>().LoadCertificateFromFile("beispiel_zertifikat.cer");
            Console.WriteLine("  " + certificate.Subject + " -> Common Name " + new CertificateInfo(certificate.Subject).CommonName);

            Console.WriteLine("SHA-1 von \"Kopfschmerz\": " + Mvx.Resolve<INMCryptoHashService>().GenerateSHA1Hash("Kopfschmerz"));
        }

        public static Phone StartHost(string dataFolder = null)
        {
            // Clears whatever an earlier StartHost or the app registered, so each host starts from
            // an empty container.
            Mvx.Reset();
            var phone = new Phone(dataFolder);
            phone.Start(typeof(SecurityExample).Assembly, typeof(SecurityExampleActivity));
            // These singletons are registered after the phone has started and before EnsureLoaded
            // below, so they are in place when the plugin loads.
            Mvx.RegisterSingleton<IMvxPluginManager>(new MvxPluginManager());
            Mvx.RegisterSingleton<IMvxAndroidGlobals>(new SecurityExampleGlobals());
            Mvx.RegisterSingleton<IMvxAndroidCurrentTopActivity>(new MvxAndroidCurrentTopActivity());
            // The preferences service is only constructed on its first resolve.
            Mvx.LazyConstructAndRegisterSingleton<INMUserPreferencesService, NMUserPreferencesService>();
            QuasaDex.Security.PluginLoader.Instance.EnsureLoaded();
            return phone;
        }

        // Shows the screen while a scan waits and hands it the typed commands until the task is done.
        static async Task AnswerScans(Phone phone, Task task)
        {
            // Tracks whether the current scan's screen has been printed; it is reset whenever no
            // scan is running, so the next scan's screen is printed once before the first typed
            // line.
            var shown = false;
            while (!task.IsCompleted)
            {
                if (!phone.FingerprintScanRunning)
                {
                    shown = false;
                    // While no scan runs, waits up to 20 ms, or less if the task finishes first,
                    // then checks again.
                    await Task.WhenAny(task, Task.Delay(20));
                    continue;
                }
                if (!shown)
                    Console.Write(Indent(phone.Command("screen")));
                // Once standard input has ended this answers every scan at once, so the loop
                // cannot stall waiting on lines that never come.
                var line = Console.ReadLine() ?? "finger ok";
                Console.WriteLine("  > " + line);
                // The command's output already shows the screen, which is why shown is set and the
                // screen is not printed again for this scan.
                Console.Write(Indent(phone.Command(line)));
                shown = true;
            }
            // Awaiting the finished task rethrows its fault here, which is how a keychain failure
            // reaches the catch in Run.
            await task;
        }

        /// <summary>
        /// Drops empty lines and indents the rest by four spaces; for example "A\n\nB" becomes "
        /// A\n    B\n".
        /// </summary>
        static string Indent(string screen) => string.Concat(screen.Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(l => "    " + l + "\n"));
    }

    [Activity(Label = "Sicherheit")]
    public class SecurityExampleActivity : FragmentActivity
    {
    }

    public class SecurityExampleGlobals : IMvxAndroidGlobals
    {
        /// <summary>
        /// MvvmCross gets the application context through this class.
        /// </summary>
        public Context ApplicationContext => Application.Context;
    }
}
