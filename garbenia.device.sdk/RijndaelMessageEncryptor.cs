using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace garbenia.device.sdk
{
    /// <summary>
    /// Encrypts a string into a message.
    /// </summary>
    public class RijndaelMessageEncryptor : IMessageEncryptor
    {
        private readonly byte[] DEFAULT_KEY = DataHelper.ConvertHexToByte("00000000000000000000000000000000");

        /// <summary>
        /// Create a new instance using the factory default key.
        /// </summary>
        public RijndaelMessageEncryptor()
        {
            EncryptionKey = DEFAULT_KEY;
        }

        /// <summary>
        /// Create a new instance using a custom encryption key.
        /// </summary>
        public RijndaelMessageEncryptor(byte[] encryptionKey)
        {
            EncryptionKey = encryptionKey;
        }
        
        /// <summary>
        /// Prepare a clear-text message to be sent to an encrypted device
        /// <param name="message">The message to be encrypted to send to the device.</param>
        /// <param name="encryptionKey">The aes cryption key to use on the message.</param>
        /// <returns>A properly formated encrypted data string to send to the device</returns>
        /// </summary>
        public string EncryptMessage(byte[] encryptionKey, string message)
        {
            // Null and empty input come back unchanged, without encryption.
            if (string.IsNullOrEmpty(message))
            {
                return message;
            }

            var encryptionProvider = new RijndaelManaged { Key = encryptionKey, IV = encryptionKey, Mode = CipherMode.ECB, Padding = PaddingMode.None };

            // Padding below is decided by the encoded byte length, not the character count.
            var clearTextBuffer = Encoding.Default.GetBytes(message);

            // pad to 16 byte boundary
            if(clearTextBuffer.Length % 16 != 0)
            {
                // Rounds up to the next 16-byte block and zero-fills, since the cipher runs
                // without padding: 20 bytes give ((20 >> 4) + 1) << 4 = 32, adding 12 zeros.
                int count = ((clearTextBuffer.Length >> 4) + 1) << 4;
                var target = new byte[count];
                clearTextBuffer.CopyTo(target,0);
                clearTextBuffer = target;
            }


            var encryptMemoryStream = new MemoryStream();
            var encryptor = encryptionProvider.CreateEncryptor(encryptionProvider.Key, encryptionProvider.IV);
            var csEncrypt = new CryptoStream(encryptMemoryStream, encryptor, CryptoStreamMode.Write);
            csEncrypt.Write(clearTextBuffer, 0, clearTextBuffer.Length);
            
            csEncrypt.FlushFinalBlock();
            csEncrypt.Close();
            
            encryptMemoryStream.Close();
            
            encryptionProvider.Clear();
            
            // ToArray still returns the contents after the stream has been closed.
            byte[] encryptedTextBytes = encryptMemoryStream.ToArray();

            // Latin-1 maps each byte 0-255 to exactly one character, so the decryptor's Latin-1
            // GetBytes recovers the same cipher bytes.
            return Encoding.Latin1.GetString(encryptedTextBytes);
        }

        /// <summary>
        /// Encrypt a message using the encryption key set on the serialize
        /// </summary>
        /// <param name="message">The string to encrypt</param>
        /// <returns>Is encrypted data.</returns>
        public string EncryptMessage(string message)
        {
            return EncryptMessage(EncryptionKey, message);
        }

        /// <summary>
        /// Get or set the encryption key to be used in the encryption process.
        /// </summary>
        public byte[] EncryptionKey { private get; set; }
    }
}
