// Part of the Android stand-in: java.security.SecureRandom, on .NET's cryptographic random numbers.
namespace Java.Security
{
    public class SecureRandom : Java.Lang.Object
    {
        public void NextBytes(byte[] bytes)
        {
            System.Security.Cryptography.RandomNumberGenerator.Fill(bytes);
        }
    }
}
