/*
 * Holds a certificate subject string and pulls its common name out with a regex; CommonName is
 * worked out again on each read rather than stored.
 */
using System.Text.RegularExpressions;

namespace QuasaDex.Security.Core.Certificates
{
    public class CertificateInfo
    {
        /// <summary>
        /// Captures the text after the first "CN=" up to the next comma, so "O=Example,
        /// CN=api.example.org, C=DE" yields "api.example.org".
        /// </summary>
        private static readonly Regex CommonNameRegex = new Regex("CN=([^,]*)");

        public CertificateInfo(string subject)
        {
            Subject = subject;
        }

        public string Subject { get; private set; }

        public string CommonName
        {
            get
            {
                if (Subject != null)
                {
                    var match = CommonNameRegex.Match(Subject);
                    if (match.Success)
                        return match.Groups[1].Value;
                }

                // Returned both when the subject is null and when it has no CN= part.
                return null;
            }
        }
    }
}
