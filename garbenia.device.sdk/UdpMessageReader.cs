/*
 * Reads one UDP datagram as a message and returns its bytes as Latin-1 text, with the sender's IP
 * address as source. When nothing arrives within the timeout, it returns null with source "N/A".
 */
namespace garbenia.device.sdk {
    using System.Net;
    using System.Net.Sockets;
    using System.Text;

    public class UdpMessageReader : IMessageReader {
        /// <summary>
        /// Socket.Poll takes microseconds, so overloads without a timeout wait 100 microseconds.
        /// </summary>
        private const int DEFAULT_TIMEOUT = 100;
        private UdpClient messageSource;

        public UdpMessageReader(UdpClient source) {
            this.messageSource = source;
        }

        /// <summary>
        /// Creates a client bound to the given local port.
        /// </summary>
        public UdpMessageReader(int port) {
            this.messageSource = new UdpClient(port);
        }

        #region IMessageReader Members

        public string ReadMessage() {
            string source;
            return ReadMessage(out source, DEFAULT_TIMEOUT);
        }

        public string ReadMessage(out string source) {
            return ReadMessage(out source, DEFAULT_TIMEOUT);
        }

        public string ReadMessage(int timeout) {
            string source;
            return ReadMessage(out source, timeout);
        }

        public string ReadMessage(out string source, int timeout) {
            string message = null;
            source = "N/A";

            if (messageSource.Client.Poll(timeout, SelectMode.SelectRead)) {
                IPEndPoint ep = new IPEndPoint(IPAddress.Any, 0);
                // Receive fills ep with the sender's endpoint, which supplies the source address.
                byte[] buffer = messageSource.Receive(ref ep);
                source = ep.Address.ToString();
                message = Encoding.Latin1.GetString(buffer);
            }

            return message;
        }

        #endregion
    }
}
