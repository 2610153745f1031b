// Part of the Android stand-in: java.lang.Exception.
namespace Java.Lang
{
    public partial class Exception : System.Exception
    {
        public Exception() { }

        public Exception(string message) : base(message) { }

        public Exception(string message, System.Exception cause) : base(message, cause) { }
    }
}
