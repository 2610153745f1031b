using System;

namespace QuasaDex.Security.Droid.Encryption
{
    /// <summary>
    /// Defines an exception for OS keystore errors
    /// </summary>
    public class NMKeystoreException : Exception
    {
        /// <summary>
        /// Initialize a new instance of the <see cref="NMKeystoreException" />
        /// </summary>
        /// <param name="message">Exception message</param>
        public NMKeystoreException(string message)
            : base(message)
        {

        }

        /// <summary>
        /// Initialize a new instance of the <see cref="NMKeystoreException" />
        /// </summary>
        /// <param name="message">Exception message</param>
        /// <param name="innerException">Inner exception</param>
        public NMKeystoreException(string message, Exception innerException)
            :base(message, innerException)
        {
        }
    }
}
