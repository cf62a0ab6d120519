/*
 * Implements IMessageEncryptor without changing anything: both EncryptMessage overloads return the
 * message as given, and the key setter discards the key.
 */
namespace garbenia.device.sdk
{
    public class ClearTextEncryptor : IMessageEncryptor
    {
        public string EncryptMessage(byte[] encryptionKey, string message)
        {
            return message;
        }

        public string EncryptMessage(string message)
        {
            return message;
        }

        public byte[] EncryptionKey
        {
            set{}
        }
    }
}
