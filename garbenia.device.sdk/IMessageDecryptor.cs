/*
 * Decryption contract: the key is passed per call or set once through the write-only
 * EncryptionKey.
 */
namespace garbenia.device.sdk
{
    public interface IMessageDecryptor
    {
        string DecryptMessage(byte[] encryptionKey, string message);

        string DecryptMessage(string message);

        byte[] EncryptionKey
        {
            set;
        }
    }
}
