/*
 * Registration methods append certificates to locked lists, and the single callback made in the
 * constructor is installed process-wide or handed to HttpClient and SslStream. For each handshake,
 * the callback rejects a missing certificate and, when hostname verification is on, a name
 * mismatch. It then decides by pins alone, or by device trust and registered roots. An accepted
 * certificate's subject is recorded per host for later lookup.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using QuasaDex.Security.Core.Certificates;
using QuasaDex.Security.Shared;
using QuasaDex.Security.Shared.Certificates;

namespace QuasaDex.Security.Droid.Certificates
{
    /// <summary>
    /// Validates server certificates against registered trusted roots, pinned certificates and,
    /// for chosen hosts, the device's trust. While certificates are pinned (and pinning is not
    /// disabled) only a chain holding one of them is accepted.
    /// </summary>
    public class NMSelfSignedCertificateValidationService : INMSelfSignedCertificateValidationService,
        INMSelfSignedCertificateValidationServiceEx, INMCertificatePinner
    {
        #region State

        private readonly INMCertificateLoaderService _certificateLoaderService;
        /// <summary>
        /// Both lists are guarded by locking the list itself; readers work on array snapshots, so a
        /// registration during a handshake cannot break their enumeration.
        /// </summary>
        private readonly List<X509Certificate2> _trustedRootCertificates = new List<X509Certificate2>();
        private readonly List<X509Certificate2> _pinnedCertificates = new List<X509Certificate2>();
        /// <summary>
        /// Holds the subject of the last accepted certificate for each host, with host names
        /// compared case-insensitively.
        /// </summary>
        private readonly ConcurrentDictionary<string, CertificateInfo> _lastValidatedCertificates =
            new ConcurrentDictionary<string, CertificateInfo>(StringComparer.OrdinalIgnoreCase);

        #endregion

        public NMSelfSignedCertificateValidationService(INMCertificateLoaderService certificateLoaderService)
        {
            _certificateLoaderService = certificateLoaderService;
            // Stored once so that the very same delegate is installed and later compared when
            // uninstalling.
            RemoteCertificateValidationCallback = ValidateServerCertificate;
        }

        #region Properties

        /// <summary>
        /// When set, any registered pins are ignored and device trust or registered roots decide
        /// instead.
        /// </summary>
        public bool DisableCertificatePinning { get; set; }

        public bool AcceptDeviceTrustedCertificates { get; set; }

        /// <summary>
        /// Online revocation checks apply only to chains built against the registered roots.
        /// </summary>
        public bool UseCertificateRevocationListChecks { get; set; }

        /// <summary>
        /// Empty means all hosts, when AcceptDeviceTrustedCertificates is set.
        /// </summary>
        public IList<string> HostsWhichUseDeviceTrustedCertificates { get; set; } = new List<string>();

        /// <summary>
        /// On by default; a name mismatch then rejects even a pinned or device-trusted certificate.
        /// </summary>
        public bool UseHostnameVerification { get; set; } = true;

        public RemoteCertificateValidationCallback RemoteCertificateValidationCallback { get; }

        #endregion

        #region Public methods

        /// <summary>
        /// Covers the connections made through WebRequest; HttpClient and SslStream take
        /// RemoteCertificateValidationCallback themselves.
        /// </summary>
        public void InstallAsServerCertificateValidationCallback()
        {
            // ServicePointManager is process-wide, so this replaces any callback installed before.
            ServicePointManager.ServerCertificateValidationCallback = RemoteCertificateValidationCallback;
        }

        /// <summary>
        /// Clears only while this service's callback is still the installed one, leaving a callback
        /// installed by others in place.
        /// </summary>
        public void UninstallAsServerCertificateValidationCallback()
        {
            if (ServicePointManager.ServerCertificateValidationCallback == RemoteCertificateValidationCallback)
            {
                ServicePointManager.ServerCertificateValidationCallback = null;
            }
        }

        public void RegisterTrustedRootCertificate(string fileName)
        {
            Add(_trustedRootCertificates, new X509Certificate2(_certificateLoaderService.LoadCertificateFromFile(fileName)));
        }

        public void RegisterTrustedRootCertificateFromPemContents(string pemContent)
        {
            Add(_trustedRootCertificates, X509Certificate2.CreateFromPem(pemContent));
        }

        public void RegisterPinnedCertificate(string fileName)
        {
            AddPinnedCertificate(new X509Certificate2(_certificateLoaderService.LoadCertificateFromFile(fileName)));
        }

        public void RegisterPinnedCertificateFromPemContents(string pemContent)
        {
            AddPinnedCertificate(X509Certificate2.CreateFromPem(pemContent));
        }

        public void AddPinnedCertificate(X509Certificate2 certificate)
        {
            Add(_pinnedCertificates, certificate);
        }

        /// <summary>
        /// True when the chain holds a pinned certificate, byte for byte.
        /// </summary>
        public bool CanValidate(X509Chain chain)
        {
            // Compares the raw bytes of every chain element, root through leaf, with each pin; a
            // pin anywhere in the chain suffices, and no pins gives false.
            var pinned = Snapshot(_pinnedCertificates);
            return chain.ChainElements.Cast<X509ChainElement>()
                .Any(element => pinned.Any(certificate => certificate.RawData.AsSpan().SequenceEqual(element.Certificate.RawData)));
        }

        public CertificateInfo GetLastSuccessfullyValidatedCertificateForHost(string host)
        {
            // A null host, or one never validated, gives null.
            return host != null && _lastValidatedCertificates.TryGetValue(host, out var certificateInfo) ? certificateInfo : null;
        }

        #endregion

        #region Validation

        private bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            if (certificate == null)
            {
                return false;
            }

            if (UseHostnameVerification && sslPolicyErrors.HasFlag(SslPolicyErrors.RemoteCertificateNameMismatch))
            {
                return false;
            }

            var host = HostOf(sender);
            var serverCertificate = new X509Certificate2(certificate);
            // Name mismatch is dropped from the errors used below. Example: NameMismatch plus
            // ChainErrors leaves ChainErrors, so with verification off, a mismatching name alone
            // still passes device trust.
            var otherErrors = sslPolicyErrors & ~SslPolicyErrors.RemoteCertificateNameMismatch;

            bool valid;
            // Pinning mode: only the pin match decides, and device trust and registered roots are
            // not consulted; a null chain is rejected.
            if (!DisableCertificatePinning && Snapshot(_pinnedCertificates).Length > 0)
            {
                valid = chain != null && CanValidate(chain);
            }
            else
            {
                var hosts = HostsWhichUseDeviceTrustedCertificates;
                // && binds tighter than ||, so either device trust applies with no other errors
                // and the host is listed (or the list is null or empty), or a registered root must
                // sign the certificate.
                valid = AcceptDeviceTrustedCertificates && otherErrors == SslPolicyErrors.None
                        && (hosts == null || hosts.Count == 0 || hosts.Contains(host, StringComparer.OrdinalIgnoreCase))
                        || IsSignedByTrustedRoot(serverCertificate, chain);
            }

            // Only accepted certificates with a known host are recorded; a rejection leaves any
            // earlier entry in place.
            if (valid && host != null)
            {
                _lastValidatedCertificates[host] = new CertificateInfo(serverCertificate.Subject);
            }

            return valid;
        }

        private bool IsSignedByTrustedRoot(X509Certificate2 certificate, X509Chain serverChain)
        {
            var roots = Snapshot(_trustedRootCertificates);
            // With no registered roots this path never accepts.
            if (roots.Length == 0)
            {
                return false;
            }

            using (var chain = new X509Chain())
            {
                chain.ChainPolicy.RevocationMode = UseCertificateRevocationListChecks ? X509RevocationMode.Online : X509RevocationMode.NoCheck;
                // CustomRootTrust makes the registered roots the only anchors, leaving the device
                // store out.
                chain.ChainPolicy.TrustMode = X509ChainTrustMode.CustomRootTrust;
                chain.ChainPolicy.CustomTrustStore.AddRange(roots);
                // The server's own chain lends its intermediate certificates.
                if (serverChain != null)
                {
                    foreach (var element in serverChain.ChainElements)
                    {
                        chain.ChainPolicy.ExtraStore.Add(element.Certificate);
                    }
                }

                return chain.Build(certificate);
            }
        }

        /// <summary>
        /// The host comes from whatever object the runtime passes as sender; an unknown sender
        /// gives null, which is never recorded and never matches a non-empty host list.
        /// </summary>
        private static string HostOf(object sender)
        {
            switch (sender)
            {
                case SslStream sslStream:
                    return sslStream.TargetHostName;
                case HttpRequestMessage requestMessage:
                    return requestMessage.RequestUri?.Host;
                case WebRequest webRequest:
                    return webRequest.RequestUri.Host;
                case string host:
                    return host;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Locking the list itself keeps additions from overlapping snapshots.
        /// </summary>
        private static void Add(List<X509Certificate2> certificates, X509Certificate2 certificate)
        {
            lock (certificates)
            {
                certificates.Add(certificate);
            }
        }

        /// <summary>
        /// Callers enumerate the returned copy outside the lock.
        /// </summary>
        private static X509Certificate2[] Snapshot(List<X509Certificate2> certificates)
        {
            lock (certificates)
            {
                return certificates.ToArray();
            }
        }

        #endregion
    }
}
