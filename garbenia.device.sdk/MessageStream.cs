using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;

namespace garbenia.device.sdk
{
    /// <summary>
    /// Byte-at-a-time transport. Plain messages end at CR (13). Encrypted ones are framed by 0xFF
    /// and a two-byte length, low byte first.
    /// </summary>
    [Obsolete("Use the new IMessageReader, IMessageWriter, IMessageParser, " +
                                               "IMessageFormatter, IMessageEncryptor, and IMessageDecryptor interfaces.")]
    public class MessageStream
    {
        private PutByte putByte;
        private GetByte getByte;
        /// <summary>
        /// The key is always 16 bytes. A shorter user key leaves the remaining bytes zero, and a
        /// longer one makes Array.Copy throw in the constructor.
        /// </summary>
        byte[] rijndaelKey = new byte[16];
        /// <summary>   
        /// Default Constructor for use with unencrypted Messages 
        /// </summary>
        public MessageStream(GetByte pfGet, PutByte pfPut)
        {
            this.putByte = pfPut;
            this.getByte = pfGet;
        }

        /// <summary>   
        /// Constructor for using encrypted Messages 
        /// </summary>
        public MessageStream(GetByte pfGet, PutByte pfPut, byte[] userKey)
        {
            putByte = pfPut;
            getByte = pfGet;

            Array.Copy(userKey, 0, rijndaelKey, 0, userKey.Length);

        }

        #region Send and Get Unsecure functions
        /// <summary>   
        /// Uses the message send function given to the constructor  
        /// </summary>
        /// <param name="value">  the message to be sent</param>
        /// <returns>true if the message was sent, or false</returns>
        public bool SendMessage(Message value)
        {
            byte [] messageBytes = value.RawBytes;

            for (int i = 0; i < messageBytes.Length; i++)
            {
                // Sending stops at the first byte putByte refuses, and bytes already sent are not
                // recalled.
                if (putByte(messageBytes[i]) == false)
                    return false;
            }
            return true;

        }
        
       
        /// <summary>   
        /// Use the messageget function parser to receive an message on the message stream 
        /// </summary>
        /// <returns>returns the message full message received</returns> 
        public Message ReceiveMessage()
        {
            Message message = new Message();
            List <byte> rawMessage = new List<byte>();
            int result;
            int count = 0;

            // Reading stops at CR, at -1 or after 256 bytes. The CR is kept in the buffer, and
            // other negative results are skipped but still loop.
            do
            {
                result = getByte();
                if (result >= 0)
                {
                    count ++;
                    rawMessage.Add((byte)result);               
                }
            } 
            while (count < 256 && result != -1 && result != 13);  // get each byte on the message stream until a 13 is received

            // The NUL terminator matches the format FormatMessage produces. ParseMessage trims
            // both CR and NUL from the last field.
            rawMessage.Add(0);

            try
            {
                message.RawBytes = rawMessage.ToArray();
            }
            catch
            {
                // A malformed message is reported on the console and returned as null.
                Console.WriteLine("improper message format.");
                return null;
            }

            return message;
        }
        #endregion

        #region Send and Receive Encrypted functions
        /// <summary>   
        /// Uses the messagePut function given to the constructor to encrypt and send messages 
        /// </summary>
        /// <param name="value">  the message to be sent</param>
        /// <returns>true if message was sent or false</returns> 
        public bool SendEncryptedMessage(Message value)
        {
            byte[] messageBytes = value.RawBytes;
            // The message is rounded up to whole 16-byte blocks and zero-filled, because Padding
            // is None. For example, 23 bytes become 32.
            byte [] encryptedBytes = new byte[(messageBytes.Length + 15) / 16 * 16];
            Array.Copy(messageBytes, encryptedBytes, messageBytes.Length);

        RijndaelManaged rijndael = new RijndaelManaged(); 

            rijndael.Key = rijndaelKey;
            Array.Copy(rijndaelKey, rijndael.IV, rijndaelKey.Length);
            rijndael.Mode = CipherMode.ECB;
            rijndael.Padding = PaddingMode.None;
        
        MemoryStream encryptMemoryStream = new System.IO.MemoryStream();
        ICryptoTransform encryptor = rijndael.CreateEncryptor();
        CryptoStream csEncrypt = new CryptoStream(encryptMemoryStream, encryptor, CryptoStreamMode.Write);

            csEncrypt.Write(encryptedBytes, 0, encryptedBytes.Length);
            csEncrypt.FlushFinalBlock();

            encryptedBytes = encryptMemoryStream.ToArray();
            // The length counts the 3 header bytes too, so 32 cipher bytes give 35, sent as 0x23
            // then 0x00.
            int length = encryptedBytes.Length + 3;
            // The frame is 0xFF, then the length low byte and high byte, then the cipher bytes.
            if (!putByte(0xFF) || !putByte(length & 0xFF) || !putByte(length >> 8))
                return false;
            foreach (byte cipherByte in encryptedBytes)
            {
                if (putByte(cipherByte) == false)
                    return false;
            }
            return true;
        }
        
         /// <summary>   
        /// Uses the messageGet function given to the constructor, decrypt received messages 
        /// </summary>
        /// <returns>message is returned </returns> 
        public Message ReceiveEncryptedMessage()
        {

        Message decryptedMessage = new Message();

            // This mirrors SendEncryptedMessage's header. The marker byte is read but its value is
            // not checked.
            getByte();   //remove 255
        int messageLength = getByte();   //remove first part of length
        int nextByte = getByte();   //remove final part of length   

            messageLength += nextByte << 8;    //correct length   

        byte[] message = new byte[Math.Max(256, messageLength)];   // room for the payload and the 0 after it

        int messageLocation = 0;
        message[0] = 0x00;

        do
        {
            nextByte = getByte();         
            if (nextByte != -1)
            {
                message[messageLocation++] = (byte)nextByte;
                // The buffer stays NUL-terminated after every byte received.
                message[messageLocation] = 0x00;
            }
            }
        while (messageLocation < messageLength - 3 && nextByte != -1);

            // Null is returned when the length is under 4 or the stream ended before the full
            // payload arrived.
            if (messageLength < 4 || messageLength - 3 > messageLocation)
            {
                return null;
            }

        RijndaelManaged rijndael = new RijndaelManaged();
            
            rijndael.Key = rijndaelKey;
            Array.Copy(rijndaelKey, rijndael.IV, rijndaelKey.Length);
            rijndael.Mode = CipherMode.ECB;
            rijndael.Padding = PaddingMode.None;


        // Only the messageLength - 3 payload bytes are decrypted. With ECB and no padding, that
        // count must be a multiple of 16 or decryption throws.
        MemoryStream decryptMemoryStream = new MemoryStream(message, 0, messageLength - 3);
            decryptMemoryStream.Position = 0;

        ICryptoTransform decryptor = rijndael.CreateDecryptor();
        CryptoStream csDecrypt = new CryptoStream(decryptMemoryStream, decryptor, CryptoStreamMode.Read);

        byte[] decryptedBytes = new byte[messageLength - 3];

            csDecrypt.ReadExactly(decryptedBytes, 0, decryptedBytes.Length);

            // A CR in the last decrypted byte is replaced by NUL, so the text still ends in a
            // terminator.
            if (decryptedBytes[messageLength - 4] == 0x0d)
            {
                decryptedBytes[messageLength - 4] = 0;
            }
            decryptedMessage.RawBytes = decryptedBytes;

            return decryptedMessage;
        }
        #endregion


    }
}
