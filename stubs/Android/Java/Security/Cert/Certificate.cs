// Part of the Android stand-in: java.security.cert.Certificate and CertificateException.
namespace Java.Security.Cert
{
    public class Certificate : Java.Lang.Object
    {
        internal Certificate(IPublicKey publicKey)
        {
            PublicKey = publicKey;
        }

        public IPublicKey PublicKey { get; }
    }

    public class CertificateException : GeneralSecurityException { }
}
