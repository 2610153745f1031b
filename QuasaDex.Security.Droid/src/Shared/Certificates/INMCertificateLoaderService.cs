/*
 * Declares a contract for loading an X.509 certificate from a file.
 */
using System.Security.Cryptography.X509Certificates;

namespace QuasaDex.Security.Shared.Certificates
{
    public interface INMCertificateLoaderService
    {
        X509Certificate LoadCertificateFromFile(string file);
    }
}
