/*
 * Holds ciphertext together with the initialization vector that produced it, because decrypting
 * needs both.
 */
namespace QuasaDex.Security.Droid.Encryption
{
    public class NMEncryptedData
    {
        public NMEncryptedData(byte[] data, byte[] initializationVector)
        {
            Data = data;
            InitializationVector = initializationVector;
        }

        public byte[] Data { get; private set; }

        public byte[] InitializationVector { get; private set; }
    }
}
