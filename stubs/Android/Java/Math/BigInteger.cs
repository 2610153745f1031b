// Part of the Android stand-in: java.math.BigInteger.
namespace Java.Math
{
    public class BigInteger : Java.Lang.Object
    {
        public static readonly BigInteger One = new BigInteger(System.Numerics.BigInteger.One);

        /// <summary>
        /// Wraps a .NET value, a constructor that Xamarin's class does not have.
        /// </summary>
        public BigInteger(System.Numerics.BigInteger value)
        {
            Value = value;
        }

        public System.Numerics.BigInteger Value { get; }
    }
}
