/*
 * Reads one framed message from a TCP network stream. It waits for data up to a timeout and reads
 * one chunk of at most 256 bytes. It returns the payload if the chunk starts with SOH and carries
 * a length whose last byte is EOT. A mutex lets one thread read the stream at a time, and every
 * overload delegates to ReadMessage(out string, int).
 */
namespace garbenia.device.sdk {
    using System;
    using System.Net.Sockets;
    using System.Text;
    using System.Threading;

    public class RijndaelMessageReader : IMessageReader {
        private const int DEFAULT_TIMEOUT = 5000;

        private readonly NetworkStream deviceStream;
        private readonly string sourceName;
        private readonly Mutex streamLock = new Mutex();

        public RijndaelMessageReader(NetworkStream stream) {
            Timeout = DEFAULT_TIMEOUT;
            deviceStream = stream;
            sourceName = "N/A";
        }

        public RijndaelMessageReader(NetworkStream stream, string source) {
            Timeout = DEFAULT_TIMEOUT;
            deviceStream = stream;
            sourceName = source;
        }

        public int Timeout { get; set; }

        #region IMessageReader Members

        public string ReadMessage(out string source, int timeout) {
            // Released in the finally block, so an exception from the stream does not leave later
            // readers blocked.
            streamLock.WaitOne();
            source = sourceName;

            // Stays null on timeout or when the chunk fails the frame checks.
            string message = null;

            try {
                int time = 0;

                // Polls every 10 ms. With a negative timeout the loop never breaks and waits until
                // data arrives.
                while ((!deviceStream.DataAvailable)) {
                    if (timeout >= 0) {
                        Thread.Sleep(10);
                        time += 10;

                        if (time >= timeout) {
                            break;
                        }
                    }
                }

                if (deviceStream.DataAvailable) {
                    byte[] buffer = new byte[256];

                    // A single Read call, so a frame is accepted only if it arrived whole in this
                    // chunk.
                    int count = deviceStream.Read(buffer, 0, buffer.Length);

                    if ((count > 4) && (buffer[0] == (byte)ControlCode.SOH)) {
                        int high = buffer[1];
                        int low = buffer[2];
                        // The length is little-endian: bytes 0x0A then 0x00 give 10.
                        int length = ((low << 8) | high);

                        // For length 10, byte 9 must be EOT and the payload is bytes 3 to 8, six
                        // bytes, leaving out SOH, the two length bytes and EOT.
                        if (length <= count && buffer[length - 1] == (byte)ControlCode.EOT) {
                            byte[] data = new byte[length - 4];
                            Array.Copy(buffer, 3, data, 0, length - 4);

                            message = Encoding.Latin1.GetString(data);
                        }
                    }
                }
            } finally {
                streamLock.ReleaseMutex();
            }

            return message;
        }

        public string ReadMessage(out string source) {
            return ReadMessage(out source, Timeout);
        }

        public string ReadMessage(int timeout) {
            string source;
            return ReadMessage(out source, timeout);
        }

        public string ReadMessage() {
            string source;
            return ReadMessage(out source, Timeout);
        }

        #endregion
    }
}
