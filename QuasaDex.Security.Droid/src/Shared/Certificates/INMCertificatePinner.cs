/*
 * Declares a contract for adding pinned certificates and reporting whether a given X509 chain can
 * be validated.
 */
using System.Security.Cryptography.X509Certificates;

namespace QuasaDex.Security.Shared.Certificates
{
    public interface INMCertificatePinner
    {
        void AddPinnedCertificate(X509Certificate2 certificate);
        bool CanValidate(X509Chain chain);
    }
}
