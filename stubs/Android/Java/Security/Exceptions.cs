// Part of the Android stand-in: the java.security exceptions.
namespace Java.Security
{
    public class GeneralSecurityException : Java.Lang.Exception
    {
        /// <summary>
        /// The cause is a .NET exception here; Xamarin's class takes a Java Throwable.
        /// </summary>
        public GeneralSecurityException(string message = null, System.Exception cause = null) : base(message, cause) { }
    }

    public class KeyStoreException : GeneralSecurityException { }

    public class NoSuchAlgorithmException : GeneralSecurityException { }

    public class NoSuchProviderException : GeneralSecurityException { }

    public class InvalidAlgorithmParameterException : GeneralSecurityException { }

    public class UnrecoverableKeyException : GeneralSecurityException { }

    public class InvalidKeyException : GeneralSecurityException
    {
        public InvalidKeyException(string message = null) : base(message) { }
    }
}
