/*
 * Defines an exception that always carries a message and a causing inner exception, both handed to
 * the base Exception.
 */
using System;

namespace QuasaDex.Notifications.Droid
{
    public class FirebaseInitializeException : Exception
    {
        public FirebaseInitializeException(string message, Exception innerException)
        : base(message, innerException)
        {
        }
    }
}
