// Part of the Android stand-in: the javax.crypto exceptions.
using Java.Security;

namespace Javax.Crypto
{
    public class BadPaddingException : GeneralSecurityException
    {
        /// <summary>
        /// Takes a .NET cause, which the Java class lacks.
        /// </summary>
        public BadPaddingException(string message, System.Exception cause = null) : base(message, cause) { }
    }

    public class IllegalBlockSizeException : GeneralSecurityException
    {
        public IllegalBlockSizeException(string message, System.Exception cause = null) : base(message, cause) { }
    }

    public class NoSuchPaddingException : GeneralSecurityException { }
}
