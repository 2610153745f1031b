using System;

namespace QuasaDex.Security.Droid.Encryption
{
    /// <summary>
    /// Defines an exception for an Keystore key not valid
    /// </summary>
    public class NMKeyNotValidException : NMKeystoreException
    {
        /// <summary>
        /// Initialize a new instance of the <see cref="NMKeyNotValidException" />
        /// </summary>
        /// <param name="message">Exception message</param>
        public NMKeyNotValidException(string message)
            : base(message)
        {

        }

        /// <summary>
        /// Initialize a new instance of the <see cref="NMKeyNotValidException" />
        /// </summary>
        /// <param name="message">Exception message</param>
        /// <param name="innerException">Inner exception</param>
        public NMKeyNotValidException(string message, Exception innerException)
            : base(message, innerException)
        {

        }
    }
}
