// Stands in for the eIDC door controller, which is hardware and is not rebuilt here. It listens on
// 127.0.0.1 only, serves one connection after another and answers the requests that WinEIDCCmd's
// backup sends, from a plain text device file (see device.txt):
//   SIZ TT      -> TSZ NNNN, the size of table TT (0000 for a table the file does not size)
//   SEL TTRRRR  -> DAT with the record as held, or TTRRRR 0000 00 (unallocated) for a slot not held
//   EVR FFFF    -> EVT 08FFFF 0003 01 HHHH: the event log's head pointer at characters 12-15
//   EVR FFFE    -> EVT 08FFFE 0003 01 TTTT: the event log's tail pointer at characters 12-15
// Each reply is "01 <request's source> 0001 <reply> <data>\r\0"; any other request gets no answer.
// Start: dotnet run --project stubs/EidcDevice -- <port> <device file>
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace EidcDevice
{
    public class Device
    {
        private readonly Dictionary<string, string> sizes = new Dictionary<string, string>();
        private readonly Dictionary<string, string> records = new Dictionary<string, string>();
        private string head = "0000";
        private string tail = "0000";
        private TcpListener listener;

        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("Usage: EidcDevice <port> <device file>");
                return 1;
            }
            int port = new Device(args[1]).Start(int.Parse(args[0]));
            Console.WriteLine("eIDC stand-in listening on 127.0.0.1:{0}", port);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        public Device(string deviceFile)
        {
            foreach (string line in File.ReadAllLines(deviceFile))
            {
                string[] parts = line.Split(new char[] { ' ' }, 4);
                if (line.StartsWith("#") || parts.Length < 3)
                    continue;
                if (parts[0] == "SIZE")
                    this.sizes[parts[1]] = parts[2];
                else if (parts[0] == "EVENTS")
                {
                    this.head = parts[1];
                    this.tail = parts[2];
                }
                else
                    this.records[parts[0] + parts[1]] = string.Concat(parts);
            }
        }

        /// <summary>
        /// Starts listening on 127.0.0.1 and returns the port (a free one when port is 0).
        /// </summary>
        public int Start(int port)
        {
            this.listener = new TcpListener(IPAddress.Loopback, port);
            this.listener.Start();
            new Thread(this.Serve) { IsBackground = true }.Start();
            return ((IPEndPoint)this.listener.LocalEndpoint).Port;
        }

        public void Stop()
        {
            this.listener.Stop();
        }

        private void Serve()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = this.listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return; // Stop ends the wait for the next connection
                }
                using (client)
                {
                    try
                    {
                        this.Answer(client.GetStream());
                    }
                    catch (IOException)
                    {
                        // the connection was dropped; serve the next one
                    }
                }
            }
        }

        private void Answer(NetworkStream stream)
        {
            StringBuilder request = new StringBuilder();
            int b;
            while ((b = stream.ReadByte()) >= 0)
            {
                if (b != 0)
                {
                    request.Append((char)b);
                    continue;
                }
                string reply = this.Reply(request.ToString().TrimEnd('\r').Split(new char[] { ' ' }, 5));
                request.Clear();
                if (reply != null)
                {
                    byte[] bytes = Encoding.ASCII.GetBytes(reply + "\r\0");
                    stream.Write(bytes, 0, bytes.Length);
                }
            }
        }

        private string Reply(string[] request)
        {
            if (request.Length < 5)
                return null;
            string data = request[4];
            string held;
            string answer;
            switch (request[3])
            {
                case "SIZ":
                    answer = "TSZ " + (this.sizes.TryGetValue(data, out held) ? held : "0000");
                    break;
                case "SEL":
                    answer = "DAT " + (this.records.TryGetValue(data, out held) ? held : data + "000000");
                    break;
                case "EVR":
                    answer = "EVT 08" + data + "000301" + (data == "FFFF" ? this.head : this.tail);
                    break;
                default:
                    return null;
            }
            return "01 " + request[2] + " 0001 " + answer;
        }
    }
}
