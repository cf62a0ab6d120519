/*
 * Encryption contract: the key is passed per call or set once through the write-only
 * EncryptionKey.
 */
namespace garbenia.device.sdk
{
    public interface IMessageEncryptor
    {
        string EncryptMessage(byte[] encryptionKey, string message);

        string EncryptMessage(string message);

        byte[] EncryptionKey
        {
            set;
        }
    }
}
