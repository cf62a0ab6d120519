using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Tests
{
    /// <summary>
    /// Plays the device's side of one TCP connection on loopback: each request read is handed to
    /// the answer function, and what it returns is written back.
    /// </summary>
    sealed class LoopbackDevice : IDisposable
    {
        /// <summary>
        /// Port 0 makes the system choose a free port, which is read back when the client connects.
        /// </summary>
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);

        public LoopbackDevice(Func<byte[], byte[]> answer)
        {
            this.listener.Start();
            // Accept runs on a task so the constructor can go on to connect. Start above has
            // already bound the port, so the connect is queued even before Accept is reached.
            Task.Run(() =>
            {
                using (TcpClient device = this.listener.AcceptTcpClient())
                {
                    NetworkStream stream = device.GetStream();
                    byte[] buffer = new byte[256];
                    int count;
                    // Whatever one Read returns goes to answer as one request. Two requests in the
                    // same read arrive together, and one split across reads arrives in pieces.
                    while ((count = stream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        byte[] reply = answer(buffer.Take(count).ToArray());
                        stream.Write(reply, 0, reply.Length);
                    }
                }
            });
            this.Client = new TcpClient("127.0.0.1", ((IPEndPoint)this.listener.LocalEndpoint).Port);
            this.Stream = this.Client.GetStream();
        }

        public TcpClient Client { get; private set; }

        public NetworkStream Stream { get; private set; }

        public void Dispose()
        {
            // Closing the client ends the device side's Read loop, which lets the accept task
            // finish.
            this.Client.Dispose();
            this.listener.Stop();
        }
    }
}
