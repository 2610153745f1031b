// Part of the Android stand-in: java.security.KeyStore of type "AndroidKeyStore".
using System;
using System.IO;
using Android.StandIn;
using Java.Security.Cert;
using Javax.Crypto.Spec;

namespace Java.Security
{
    public class KeyStore : Java.Lang.Object
    {
        public interface IEntry
        {
        }

        public interface ILoadStoreParameter
        {
        }

        public interface IProtectionParameter
        {
        }

        public sealed class PrivateKeyEntry : Java.Lang.Object, IEntry
        {
            internal PrivateKeyEntry(IPrivateKey privateKey, Certificate certificate)
            {
                PrivateKey = privateKey;
                Certificate = certificate;
            }

            public IPrivateKey PrivateKey { get; }

            public Certificate Certificate { get; }
        }

        KeyStore() { }

        /// <summary>
        /// Ignores the type, so every instance reads the same files.
        /// </summary>
        public static KeyStore GetInstance(string type) => new KeyStore();

        public void Load(ILoadStoreParameter parameter) { }

        public IEntry GetEntry(string alias, IProtectionParameter protection)
        {
            var stored = Read(alias);
            if (stored == null)
                return null;
            using (var rsa = System.Security.Cryptography.RSA.Create())
            {
                rsa.ImportPkcs8PrivateKey(stored.Value.material, out _);
                return new PrivateKeyEntry(new RsaPrivateKey(stored.Value.material),
                    new Certificate(new RsaPublicKey(rsa.ExportSubjectPublicKeyInfo())));
            }
        }

        public IKey GetKey(string alias, char[] password)
        {
            var stored = Read(alias);
            if (stored == null)
                return null;
            var (algorithm, material, authenticationRequired) = stored.Value;
            if (algorithm == "RSA")
                return new RsaPrivateKey(material);
            return new SecretKeySpec(material, algorithm) { UserAuthenticationRequired = authenticationRequired };
        }

        public void DeleteEntry(string alias) => File.Delete(PathOf(alias));

        (string algorithm, byte[] material, bool authenticationRequired)? Read(string alias)
        {
            var path = PathOf(alias);
            if (!File.Exists(path))
                return null;
            var lines = File.ReadAllLines(path);
            return (lines[0], Convert.FromBase64String(lines[1]), lines[2] == "auth");
        }

        internal static void Store(string alias, string algorithm, byte[] material, bool authenticationRequired)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(PathOf(alias)));
            File.WriteAllLines(PathOf(alias), new[] { algorithm, Convert.ToBase64String(material), authenticationRequired ? "auth" : "-" });
        }

        /// <summary>
        /// Each alias is one text file under the phone's data folder, holding the algorithm, the
        /// Base64 key and the auth flag; Android keeps its keys in the system keystore instead.
        /// </summary>
        static string PathOf(string alias) =>
            Path.Combine(Phone.Current.DataFolder, "keystore", Uri.EscapeDataString(alias));
    }
}
