/*
 * xUnit tests for the security services: each test starts a host through SecurityExample.StartHost
 * and resolves the services from the MvvmCross container `Mvx`. Passing the previous host's
 * DataFolder to StartHost builds fresh services over the same stored state, which is how the tests
 * check persistence, key reuse and key migration. Fingerprint and dialog events come from text
 * commands sent with phone.Command. That call returns what the host shows afterwards, so the tests
 * assert on the screen text. Asynchronous results are collected through Done, which fails the test
 * if a task runs past ten seconds.
 */
using System;
using System.IO;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Security.Keystore;
using Android.StandIn;
using Android.Widget;
using Example;
using Java.Security;
using Javax.Crypto;
using CipherMode = Javax.Crypto.CipherMode;
using MvvmCross.Platform;
using QuasaDex.Data.Core.UserPreferences;
using QuasaDex.Security.Core.Certificates;
using QuasaDex.Security.Core.Fingerprint;
using QuasaDex.Security.Core.Hashes;
using QuasaDex.Security.Core.Keychain;
using QuasaDex.Security.Core.SecureStorage;
using QuasaDex.Security.Droid.Encryption;
using QuasaDex.Security.Droid.Fingerprint;
using QuasaDex.Security.Shared;
using QuasaDex.Security.Shared.Certificates;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Every test drives the static Mvx container and one simulated phone, so they share a named
    /// xUnit collection, which keeps them from running in parallel with each other.
    /// </summary>
    [Collection("Phone")]
    public class SecurityTests
    {
        /// <summary>
        /// The tests read and overwrite the wrapped AES key under this preference name and the RSA
        /// entry under the alias below. These names therefore have to match the ones the keystore
        /// service uses.
        /// </summary>
        const string AesKeyName = "QuasaDex-AES";
        const string RsaKeyName = "QuasaDex-RSA";

        [Fact]
        public void TextEncryptedAndDecryptedAlsoByASecondServiceOverTheSameDataFolder()
        {
            var phone = SecurityExample.StartHost();
            // Encrypt returns the ciphertext together with its initialization vector, and Decrypt
            // needs both.
            var encrypted = Mvx.Resolve<INMKeystoreService>().Encrypt("Migräne am Montag");
            // 16 bytes is the AES block size of 128 bits.
            Assert.Equal(16, encrypted.InitializationVector.Length);
            Assert.Equal("Migräne am Montag", Mvx.Resolve<INMKeystoreService>().Decrypt(encrypted));

            // The second host has to unwrap the same stored AES key, or the first host's
            // ciphertext could not be read.
            SecurityExample.StartHost(phone.DataFolder);
            Assert.Equal("Migräne am Montag", Mvx.Resolve<INMKeystoreService>().Decrypt(encrypted));
        }

        [Fact]
        public void SecurePreferencesKeepStringsBoolsAndIntsEncrypted()
        {
            var phone = SecurityExample.StartHost();
            var secure = Mvx.Resolve<INMSecureUserPreferencesService>();
            secure.PutString("Arzt", "Dr. Beispielfrau");
            secure.PutBool("Erinnerungen", true);
            secure.PutInt("Berichtstage", 30);
            secure.PutString("Entwurf", "weg damit");
            secure.Remove("Entwurf");
            // Scans the raw text of every file under the data folder, so the plaintext value must
            // not appear in any stored preference file.
            Assert.DoesNotContain(Directory.EnumerateFiles(phone.DataFolder, "*", SearchOption.AllDirectories), f => File.ReadAllText(f).Contains("Dr. Beispielfrau"));

            SecurityExample.StartHost(phone.DataFolder);
            secure = Mvx.Resolve<INMSecureUserPreferencesService>();
            Assert.Equal("Dr. Beispielfrau", secure.GetString("Arzt"));
            Assert.True(secure.GetBool("Erinnerungen", false));
            Assert.Equal(30, secure.GetInt("Berichtstage", 0));
            // The removed entry reads as null after the restart, so Remove is persisted and not
            // just cached.
            Assert.Null(secure.GetString("Entwurf"));
            // A key that was never written returns the caller's default, here 7.
            Assert.Equal(7, secure.GetInt("fehlt", 7));
        }

        [Fact]
        public void FingerprintAuthorizesThroughTheDialogOrCustomViewsAndKeepsAPassword()
        {
            var phone = SecurityExample.StartHost();
            var fingerprint = Mvx.Resolve<INMFingerprintService>();
            Assert.Equal(NMFingerprintHardwareState.AvailableAndUsable, fingerprint.FingerprintHardwareState);
            Assert.Equal(NMBiometryType.Fingerprint, fingerprint.BiometryType);

            var authorization = fingerprint.RequestFingerprintAuthorization("Finger auflegen", CancellationToken.None);
            // While the request waits, the screen shows the default dialog's prompt.
            Assert.Contains("Berühre den Fingerabdrucksensor", phone.Command("screen"));
            // A rejected finger only shows a message; the same request keeps waiting, and the next
            // read completes it.
            Assert.Contains("Fingerabdruck nicht erkannt", phone.Command("finger bad"));
            // After a recognised finger the dialog is gone from the screen.
            Assert.DoesNotContain("Dialog", phone.Command("finger ok"));
            Assert.True(Done(authorization));

            var icon = new ImageView(Application.Context, null);
            // With a custom image and text view installed, later requests report progress through
            // these views rather than the dialog.
            Mvx.Resolve<INMFingerprintUiServiceAndroid>().InitializeCustomUi(icon, new TextView(Application.Context));
            authorization = fingerprint.RequestFingerprintAuthorization("Finger auflegen", CancellationToken.None);
            phone.Command("finger ok");
            Assert.True(Done(authorization));
            // Screen.Render lists the view's state; a successful scan leaves the green filled
            // fingerprint image on the icon.
            Assert.Contains("image=ic_fp_40px_fill_green", string.Join("\n", Screen.Render(icon)));
            // Stopped and started again before the stopped scan's cancel error comes: the new scan runs on.
            var helper = Mvx.Resolve<INMFingerprintUiServiceAndroid>().CreateFingerprintUiHelper();
            // Set only if the helper raises AuthenticationCanceled, which must not happen for a
            // scan that was started again.
            var canceled = false;
            helper.AuthenticationCanceled += (sender, args) => canceled = true;
            helper.StartListening(null);
            helper.StopListening();
            helper.StartListening(null);
            // The screen command lets pending events arrive before the state is checked.
            phone.Command("screen");
            Assert.True(phone.FingerprintScanRunning && !canceled);
            helper.StopListening();
            // Restores the dialog UI so later requests in this host show the dialog again.
            Mvx.Resolve<INMFingerprintUiServiceAndroid>().InitializeDefaultDialogUi();

            var keychain = Mvx.Resolve<INMFingerprintKeychainService>();
            Assert.True(keychain.CanAccessKeychain);
            // Saving a password waits for a fingerprint, so the task completes only after the
            // following finger command.
            var save = keychain.SavePassword("Datenexport", "Kopfweh-2024!", CancellationToken.None);
            phone.Command("finger ok");
            Done(save);
            // The entry stored under the same name in the plain preferences does not contain the
            // password text.
            Assert.DoesNotContain("Kopfweh-2024!", Mvx.Resolve<INMUserPreferencesService>().GetString("Datenexport"));
            var load = keychain.LoadPassword("Datenexport", CancellationToken.None);
            phone.Command("finger ok");
            Assert.Equal("Kopfweh-2024!", Done(load));
            Done(keychain.RemovePassword("Datenexport"));
            // After removal, loading returns null without waiting for a finger.
            Assert.Null(Done(keychain.LoadPassword("Datenexport", CancellationToken.None)));
        }

        [Fact]
        public void CertificateFromTheAssetsWithItsCommonNameAndPinned()
        {
            SecurityExample.StartHost();
            var certificate = Mvx.Resolve<INMCertificateLoaderService>().LoadCertificateFromFile("beispiel_zertifikat.cer");
            // CertificateInfo parses the subject's distinguished name to extract the CN part.
            Assert.Equal("beispiel.quasadex.test", new CertificateInfo(certificate.Subject).CommonName);

            Mvx.Resolve<INMSelfSignedCertificateValidationService>().RegisterPinnedCertificate("beispiel_zertifikat.cer");
            using (var chain = new X509Chain())
            {
                // Revocation checking is switched off so that building the chain needs no network
                // access.
                chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
                // The Build result is ignored; the chain is only needed as input for CanValidate
                // against the pinned file.
                chain.Build(new X509Certificate2(certificate));
                Assert.True(Mvx.Resolve<INMCertificatePinner>().CanValidate(chain));
            }
        }

        [Fact]
        public void Sha1HashOfText()
        {
            SecurityExample.StartHost();
            // Expects the digest as 40 lowercase hexadecimal characters without separators.
            Assert.Equal("a9993e364706816aba3e25717850c26c9cd0d89d", Mvx.Resolve<INMCryptoHashService>().GenerateSHA1Hash("abc"));
        }

        [Fact]
        public void PluginLoaderRegistersTheAndroidServices()
        {
            SecurityExample.StartHost();
            Assert.NotNull(Mvx.Resolve<INMKeystoreService>());
            Assert.NotNull(Mvx.Resolve<INMFingerprintKeystoreService>());
            Assert.NotNull(Mvx.Resolve<INMFingerprintUiServiceAndroid>());
            Assert.NotNull(Mvx.Resolve<INMFingerprintService>());
            Assert.NotNull(Mvx.Resolve<INMFingerprintKeychainService>());
            Assert.NotNull(Mvx.Resolve<INMSecureUserPreferencesService>());
            Assert.NotNull(Mvx.Resolve<INMCryptoHashService>());
            Assert.NotNull(Mvx.Resolve<INMCertificateLoaderService>());
            var validation = Mvx.Resolve<INMSelfSignedCertificateValidationService>();
            // One validation object is registered under all three interfaces, so pins or roots
            // added through one of them apply to the others.
            Assert.Same(validation, Mvx.Resolve<INMSelfSignedCertificateValidationServiceEx>());
            Assert.Same(validation, Mvx.Resolve<INMCertificatePinner>());
        }

        [Fact]
        public void RsaKeyLengthMigrationKeepsTheDataReadable()
        {
            var phone = SecurityExample.StartHost();
            // Written with the current key; after the migration below this ciphertext must still
            // decrypt.
            var encrypted = Mvx.Resolve<INMKeystoreService>().Encrypt("Tagebuch");

            // As an older app version left it: a 2048-bit RSA key wrapping the AES key, no migration flag.
            var preferences = Mvx.Resolve<INMUserPreferencesService>();
            var keyStore = KeyStore.GetInstance("AndroidKeyStore");
            keyStore.Load(null);
            // Unwraps the current AES key with the current RSA private key, so the same AES key
            // can be wrapped again by the older key size.
            var aesKey = Rsa(CipherMode.DecryptMode, ((KeyStore.PrivateKeyEntry)keyStore.GetEntry(RsaKeyName, null)).PrivateKey,
                Convert.FromBase64String(preferences.GetString(AesKeyName)));
            // Generating a pair under the same alias replaces the keystore entry with a 2048-bit
            // key.
            var generator = KeyPairGenerator.GetInstance("RSA", "AndroidKeyStore");
            generator.Initialize(new KeyGenParameterSpec.Builder(RsaKeyName, KeyStorePurpose.Encrypt | KeyStorePurpose.Decrypt).SetKeySize(2048).Build());
            generator.GenerateKeyPair();
            // RSA with PKCS#1 padding gives a ciphertext as long as the modulus, so 2048 bits give
            // the 256 bytes checked next.
            var oldWrappedKey = Rsa(CipherMode.EncryptMode, ((KeyStore.PrivateKeyEntry)keyStore.GetEntry(RsaKeyName, null)).Certificate.PublicKey, aesKey);
            Assert.Equal(256, oldWrappedKey.Length);
            preferences.PutString(AesKeyName, Convert.ToBase64String(oldWrappedKey));
            // Without the flag, the next host start treats the stored key as not yet migrated.
            preferences.Remove("RsaKeyLengthMigration");

            SecurityExample.StartHost(phone.DataFolder);
            // The migration unwraps with the old key before it replaces anything, so old
            // ciphertext stays readable.
            Assert.Equal("Tagebuch", Mvx.Resolve<INMKeystoreService>().Decrypt(encrypted));
            preferences = Mvx.Resolve<INMUserPreferencesService>();
            Assert.True(preferences.GetBool("RsaKeyLengthMigration", false));
            // 384 bytes means the AES key is now wrapped by a 3072-bit RSA key, and the flag is
            // set so the migration does not run twice.
            Assert.Equal(384, Convert.FromBase64String(preferences.GetString(AesKeyName)).Length);

            // No flag and no AES key stored, as after an unwrap failed: the service starts with a new key.
            preferences.Remove(AesKeyName);
            preferences.Remove("RsaKeyLengthMigration");
            SecurityExample.StartHost(phone.DataFolder);
            // A round trip succeeds with the newly created key; data written under the deleted key
            // is not checked here.
            Assert.Equal("neu", Mvx.Resolve<INMKeystoreService>().Decrypt(Mvx.Resolve<INMKeystoreService>().Encrypt("neu")));
        }

        [Fact]
        public void AesKeyThatCannotBeUnwrappedGivesKeyNotValidAndAFreshKeyAfterInitializeKeys()
        {
            SecurityExample.StartHost();
            var keystore = Mvx.Resolve<INMKeystoreService>();
            var secure = Mvx.Resolve<INMSecureUserPreferencesService>();
            var preferences = Mvx.Resolve<INMUserPreferencesService>();
            var old = keystore.Encrypt("alt");
            secure.PutString("Arzt", "Dr. Beispielfrau");
            // Overwrites the wrapped key with bytes of the migrated length that no RSA wrap
            // produced, so only the unwrap itself can fail.
            preferences.PutString(AesKeyName, Convert.ToBase64String(new byte[384]));

            // The unwrap failure surfaces as NMKeyNotValidException, and the service deletes the
            // unusable stored key.
            Assert.Throws<NMKeyNotValidException>(() => keystore.Encrypt("neu"));
            Assert.Null(preferences.GetString(AesKeyName));
            // InitializeKeys creates and stores a new wrapped AES key, after which encryption
            // works again.
            keystore.InitializeKeys();
            Assert.NotNull(preferences.GetString(AesKeyName));
            Assert.Equal("neu", keystore.Decrypt(keystore.Encrypt("neu")));
            string oldText = null;
            // Old ciphertext either throws NMKeystoreException or decrypts to something else; both
            // count as unreadable.
            try { oldText = keystore.Decrypt(old); } catch (NMKeystoreException) { }
            Assert.NotEqual("alt", oldText);

            // The secure preferences read what the old key wrote as missing, and write with a fresh key.
            preferences.PutString(AesKeyName, Convert.ToBase64String(new byte[384]));
            // Unlike the keystore service, the secure preferences do not throw on an unusable key;
            // the value reads as missing.
            Assert.Null(secure.GetString("Arzt"));
            secure.PutString("Arzt", "Dr. Neu");
            Assert.Equal("Dr. Neu", secure.GetString("Arzt"));
        }

        [Fact]
        public void FailedOrCancelledScanGivesFalse()
        {
            var phone = SecurityExample.StartHost();
            var fingerprint = Mvx.Resolve<INMFingerprintService>();
            var failed = fingerprint.RequestFingerprintAuthorization(null, CancellationToken.None);
            // Five rejected readings end the request, and it completes with false.
            for (var i = 0; i < 5; i++)
                phone.Command("finger bad");
            Assert.False(Done(failed));

            var cancelled = fingerprint.RequestFingerprintAuthorization(null, CancellationToken.None);
            // A cancel from the sensor also completes the request with false rather than throwing.
            phone.Command("finger cancel");
            Assert.False(Done(cancelled));

            var dialogCancelled = fingerprint.RequestFingerprintAuthorization(null, CancellationToken.None);
            Assert.Contains("Fingerabdruck bestätigen", phone.Command("screen"));
            // Pressing the dialog's cancel button ends the request with false.
            phone.Command("cancel");
            Assert.False(Done(dialogCancelled));

            using (var tokenSource = new CancellationTokenSource())
            {
                var tokenCancelled = fingerprint.RequestFingerprintAuthorization(null, tokenSource.Token);
                // Cancelling the token both completes the request with false and stops the sensor
                // scan.
                tokenSource.Cancel();
                Assert.False(Done(tokenCancelled));
                Assert.False(phone.FingerprintScanRunning);
            }

            var keychain = Mvx.Resolve<INMFingerprintKeychainService>();
            var save = keychain.SavePassword("Datenexport", "Kopfweh-2024!", CancellationToken.None);
            phone.Command("finger ok");
            Done(save);
            var load = keychain.LoadPassword("Datenexport", CancellationToken.None);
            phone.Command("finger cancel");
            // When the load is cancelled, the keychain fails the task with
            // NMKeychainAccessException. Wait wraps that exception in an AggregateException.
            Assert.IsType<NMKeychainAccessException>(Assert.Throws<AggregateException>(() => load.Wait()).InnerException);

            // With no enrolled fingerprints the hardware is reported as present but unusable. The
            // keychain and any new request then fail at once, without a scan.
            phone.FingerprintsEnrolled = false;
            Assert.Equal(NMFingerprintHardwareState.AvailableButNotUsable, fingerprint.FingerprintHardwareState);
            Assert.False(keychain.CanAccessKeychain);
            Assert.False(Done(fingerprint.RequestFingerprintAuthorization(null, CancellationToken.None)));
        }

        [Fact]
        public void ServerCertificateAcceptedWithThePinnedOrTrustedSelfSignedCertificateAndRefusedWithout()
        {
            var certificate = MakeSelfSignedCertificate();
            // Both certificates carry the same subject but different keys, so only a key or
            // certificate comparison can tell them apart.
            var otherCertificate = MakeSelfSignedCertificate();
            var pem = certificate.ExportCertificatePem();

            SecurityExample.StartHost();
            // A fresh host has no registered root or pin, so the self-signed certificate is
            // refused.
            Assert.False(Validate(certificate));
            var validation = Mvx.Resolve<INMSelfSignedCertificateValidationService>();
            validation.RegisterTrustedRootCertificateFromPemContents(pem);
            Assert.True(Validate(certificate));
            // A successful validation is recorded per host, here under "localhost" with the
            // certificate's CN.
            Assert.Equal("localhost", validation.GetLastSuccessfullyValidatedCertificateForHost("localhost").CommonName);
            // Trusting one self-signed root does not admit another certificate that has the same
            // name.
            Assert.False(Validate(otherCertificate));

            // A new host starts over without the trusted root registered above, so this part
            // checks pinning alone.
            SecurityExample.StartHost();
            Mvx.Resolve<INMSelfSignedCertificateValidationService>().RegisterPinnedCertificateFromPemContents(pem);
            Assert.True(Validate(certificate));
            Assert.False(Validate(otherCertificate));
        }

        static byte[] Rsa(CipherMode mode, IKey key, byte[] input)
        {
            // Uses Java's cipher instead of .NET because the keystore keys are Android key
            // objects; PKCS#1 padding matches the 256-byte length check.
            var cipher = Cipher.GetInstance("RSA/ECB/PKCS1Padding");
            cipher.Init(mode, key);
            return cipher.DoFinal(input);
        }

        static T Done<T>(Task<T> task)
        {
            // A task still running after ten seconds fails the test. A faulted task throws from
            // Wait, so the result is read only after a successful completion.
            Assert.True(task.Wait(TimeSpan.FromSeconds(10)));
            return task.Result;
        }

        static void Done(Task task) => Assert.True(task.Wait(TimeSpan.FromSeconds(10)));

        static X509Certificate2 MakeSelfSignedCertificate()
        {
            // The validity runs from a day before to a day after now, so the certificate counts as
            // current during the test.
            using (var key = RSA.Create(2048))
                return new CertificateRequest("CN=localhost, O=Kopfschmerz-Test", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1)
                    .CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(1));
        }

        // As a TLS connection to localhost asks the library's callback about the server's certificate.
        static bool Validate(X509Certificate2 certificate)
        {
            using (var chain = new X509Chain())
            {
                // Revocation is not checked, since a self-signed certificate has no revocation
                // source to query.
                chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
                chain.Build(certificate);
                // RemoteCertificateChainErrors is what the TLS layer reports for a self-signed
                // certificate, so the verdict comes from the callback's pinning and root checks.
                return Mvx.Resolve<INMSelfSignedCertificateValidationServiceEx>().RemoteCertificateValidationCallback("localhost", certificate, chain, SslPolicyErrors.RemoteCertificateChainErrors);
            }
        }
    }
}
