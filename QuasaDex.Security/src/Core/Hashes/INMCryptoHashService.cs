/*
 * Contract turning a string into its SHA-1 hash, returned as a string.
 */
using System;

namespace QuasaDex.Security.Core.Hashes
{
    public interface INMCryptoHashService
    {
        String GenerateSHA1Hash(String data);
    }
}
