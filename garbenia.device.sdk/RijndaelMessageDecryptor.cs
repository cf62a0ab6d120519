/*
 * Decrypts received message text with Rijndael in ECB mode with no padding, using either a key
 * passed per call or the one stored in EncryptionKey. The text becomes bytes through Latin-1 and
 * is decrypted as a whole. It then becomes a string again through the default encoding, and the
 * first four characters are dropped before returning.
 */
namespace garbenia.device.sdk {
    using System.IO;
    using System.Security.Cryptography;
    using System.Text;

    public class RijndaelMessageDecryptor : IMessageDecryptor {
        /// <summary>
        /// Key the parameterless constructor stores when no key is given.
        /// </summary>
        private readonly byte[] DEFAULT_KEY = DataHelper.ConvertHexToByte("00000000000000000000000000000000");

        #region IMessageDecryptor Members

        public byte[] EncryptionKey { private get; set; }

        public string DecryptMessage(byte[] encryptionKey, string message) {
            // Null or empty text is returned unchanged without creating a cipher.
            if (string.IsNullOrEmpty(message)) {
                return message;
            }

            RijndaelManaged rjManaged = new RijndaelManaged();
            rjManaged.Mode = CipherMode.ECB;
            // With padding off, the output is exactly as long as the input, which is why tempBytes
            // is sized from the input and read in full.
            rjManaged.Padding = PaddingMode.None;

            rjManaged.Key = encryptionKey;
            rjManaged.IV = encryptionKey;

            byte[] rtnBytes = Encoding.Latin1.GetBytes(message);

            ICryptoTransform rjTrans = rjManaged.CreateDecryptor(rjManaged.Key, rjManaged.IV);

            MemoryStream rjMem = new MemoryStream(rtnBytes);

            CryptoStream rjCrypt = new CryptoStream(rjMem, rjTrans, CryptoStreamMode.Read);

            byte[] tempBytes = new byte[rtnBytes.Length];
            rjCrypt.ReadExactly(tempBytes, 0, tempBytes.Length);

            rjCrypt.Close();
            rjMem.Close();
            rjManaged.Clear();

            string strMessage = Encoding.Default.GetString(tempBytes);

            // Drops the first four characters of the decrypted text; text shorter than four
            // characters makes Substring throw.
            return strMessage.Substring(4);
        }

        public string DecryptMessage(string message) {
            return DecryptMessage(EncryptionKey, message);
        }

        #endregion

        public RijndaelMessageDecryptor() {
            EncryptionKey = DEFAULT_KEY;
        }

        public RijndaelMessageDecryptor(byte[] encryptionKey) {
            EncryptionKey = encryptionKey;
        }
    }
}
