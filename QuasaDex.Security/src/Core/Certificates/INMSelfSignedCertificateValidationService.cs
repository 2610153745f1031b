/*
 * Contract for a certificate validator that takes effect once installed as the server certificate
 * validation callback and can be uninstalled. It is tuned through pinning, device-trust,
 * revocation and hostname flags plus a host list, and fed trusted roots or pinned certificates
 * from a file or PEM text.
 */
using System.Collections.Generic;

namespace QuasaDex.Security.Core.Certificates
{
    public interface INMSelfSignedCertificateValidationService
    {
        bool DisableCertificatePinning { get; set; }

        bool AcceptDeviceTrustedCertificates { get; set; }

        bool UseCertificateRevocationListChecks { get; set; }

        IList<string> HostsWhichUseDeviceTrustedCertificates { get; set; }

        bool UseHostnameVerification { get; set; }

        void InstallAsServerCertificateValidationCallback();

        void UninstallAsServerCertificateValidationCallback();

        void RegisterTrustedRootCertificate(string fileName);

        void RegisterTrustedRootCertificateFromPemContents(string pemContent);

        void RegisterPinnedCertificate(string fileName);

        void RegisterPinnedCertificateFromPemContents(string pemContent);

        /// <summary>
        /// Reports the certificate last accepted for the given host as a CertificateInfo, so its
        /// common name can be read.
        /// </summary>
        CertificateInfo GetLastSuccessfullyValidatedCertificateForHost(string host);
    }
}
