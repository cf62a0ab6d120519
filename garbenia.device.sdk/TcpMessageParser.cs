/*
 * Turns a raw string into a Message by storing its bytes; null or empty input yields null.
 */
using System;
using System.Text;

namespace garbenia.device.sdk
{
    public class TcpMessageParser : IMessageParser
    {
        #region IMessageParser Members
        public Message ParseMessage(string message)
        {
            Message rtn = null;
            if (!String.IsNullOrEmpty(message))
            {
                rtn = new Message();
                // Encoding.Default depends on the runtime: it is the system ANSI code page on .NET
                // Framework and UTF-8 on .NET Core and later.
                rtn.RawBytes = Encoding.Default.GetBytes(message);
            }
            return rtn;
        }

        #endregion
    }
}
