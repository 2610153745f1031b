/*
 * Exception types for keychain failures: a general access error and a narrower one for stored
 * values that cannot be decrypted.
 */
using System;

namespace QuasaDex.Security.Core.Keychain
{
    public class NMKeychainAccessException : Exception
    {
        public NMKeychainAccessException() : base() { }

        public NMKeychainAccessException(String message) : base(message) { }

        public NMKeychainAccessException(String message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// Derives from NMKeychainAccessException, so a catch of the base type also handles decryption
    /// failures, and a catch of this type must come before it.
    /// </summary>
    public class NMKeychainValueDecryptionNotPossibleException : NMKeychainAccessException
    {
        public NMKeychainValueDecryptionNotPossibleException() : base() { }

        public NMKeychainValueDecryptionNotPossibleException(String message) : base(message) { }

        public NMKeychainValueDecryptionNotPossibleException(String message, Exception innerException) : base(message, innerException) { }
    }
}
