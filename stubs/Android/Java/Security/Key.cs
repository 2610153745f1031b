// Part of the Android stand-in: java.security keys.
namespace Java.Security
{
    /// <summary>
    /// Empty here, while Java's Key declares an algorithm, a format and encoded bytes.
    /// </summary>
    public interface IKey { }

    public interface IPublicKey : IKey { }

    public interface IPrivateKey : IKey { }

    sealed class RsaPublicKey : Java.Lang.Object, IPublicKey
    {
        internal RsaPublicKey(byte[] subjectPublicKeyInfo) { SubjectPublicKeyInfo = subjectPublicKeyInfo; }

        internal byte[] SubjectPublicKeyInfo { get; }
    }

    sealed class RsaPrivateKey : Java.Lang.Object, IPrivateKey
    {
        internal RsaPrivateKey(byte[] pkcs8) { Pkcs8 = pkcs8; }

        internal byte[] Pkcs8 { get; }
    }
}
