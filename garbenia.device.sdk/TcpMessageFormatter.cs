/*
 * Turns a message into text by decoding its raw bytes with the platform's default encoding.
 */
using System.Text;

namespace garbenia.device.sdk
{
    public class TcpMessageFormatter : IMessageFormatter  
    {
        #region IMessageFormatter Members

        public string FormatMessage(Message message)
        {
            return Encoding.Default.GetString(message.RawBytes);
        }

        #endregion
    }
} 
