/*
 * Loads an X.509 certificate that ships as an app asset. The asset at the given path is opened
 * through the application's AssetManager, copied whole into memory, and the bytes are handed to
 * the .NET X509Certificate constructor.
 */
using System;
using System.IO;
using Android.Runtime;
using MvvmCross.Platform;
using MvvmCross.Platform.Droid;
using QuasaDex.Security.Shared.Certificates;

namespace QuasaDex.Security.Droid.Certificates
{
    public class NMCertificateLoaderService : INMCertificateLoaderService
    {
        private Android.Content.Context Context => Mvx.Resolve<IMvxAndroidGlobals>().ApplicationContext;

        public System.Security.Cryptography.X509Certificates.X509Certificate LoadCertificateFromFile(string file)
        {
            var data = ReadData(file);
            return new System.Security.Cryptography.X509Certificates.X509Certificate(data);
        }

        private byte[] ReadData(string pathName)
        {
            using (var memory = new MemoryStream())
            {
                using (var stream = Open(pathName))
                {
                    // The stream is read to its end into a MemoryStream because the certificate
                    // constructor takes a complete byte array, not a stream.
                    stream.CopyTo(memory);
                }
                return memory.ToArray();
            }
        }
        
        private Stream Open(string pathName)
        {
            return Android.App.Application.Context.Resources.Assets.Open(pathName);
        }
    }
}
