using System;
using System.Security.Cryptography;
using System.Text;
using QuasaDex.Security.Core.Hashes;

namespace QuasaDex.Security.Droid.Hashes
{
    /// <summary>
    /// SHA-1 of the UTF-8 bytes of the text, as lower-case hex digits.
    /// </summary>
    public class NMCryptoHashService : INMCryptoHashService
    {
        public String GenerateSHA1Hash(String data)
        {
            var hash = SHA1.HashData(Encoding.UTF8.GetBytes(data));
            return Convert.ToHexString(hash).ToLowerInvariant();
        }
    }
}
