/*
 * Pass-through decryptor: both DecryptMessage overloads return the input unchanged, and the key
 * setter discards its value.
 */
namespace garbenia.device.sdk
{
    public class ClearTextDecryptor:IMessageDecryptor
    {
        public string DecryptMessage(byte[] encryptionKey, string message)
        {
            return message;
        }

        public string DecryptMessage(string message)
        {
            return message;
        }

        public byte[] EncryptionKey
        {
            set {  }
        }
    }
}
