/*
 * Exposes a RemoteCertificateValidationCallback that decides whether a TLS server certificate is
 * accepted.
 */
using System.Net.Security;

namespace QuasaDex.Security.Shared
{
    public interface INMSelfSignedCertificateValidationServiceEx
    {
        RemoteCertificateValidationCallback RemoteCertificateValidationCallback { get; }
    }
}
