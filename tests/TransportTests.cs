/*
 * These tests check each transport end to end against an in-process peer: loopback TCP streams, a
 * UDP socket pair, a local HttpListener and an in-memory byte queue. In each test a Messenger,
 * TransactionMessenger, MessageListener or MessageStream is built from a reader or transactor, a
 * formatter or parser, and an encryptor and decryptor pair. A request goes out, the peer answers
 * with fixed bytes, and the test checks both the request text the peer saw and the typed response
 * parsed from the reply. Other tests cover timeouts on a silent peer, encrypted framing and
 * restarting the UDP listener.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using garbenia.device.sdk;
using Xunit;

namespace Tests
{
    public class TransportTests
    {
        // device 0x012C, type 1, signature 0x1234, web enabled, serial 00A0B0C0D0E0, one board: type 1, board 2.3, firmware 4.5
        const string WELCOME = "01 FFFF 012C HI! 012C0112340100A0B0C0D0E0010102030405\r\0";

        /// <summary>
        /// The 16-byte key is 7, 14, 21 … 112 (i*7 for i = 1..16), so it is non-zero and easy to
        /// repeat. The same array keys the messenger's encryptor and decryptor and the peer's Aes
        /// instance.
        /// </summary>
        static readonly byte[] Key = Enumerable.Range(1, 16).Select(i => (byte)(i * 7)).ToArray();

        static void AssertWelcome(Message reply)
        {
            // CreateResponseType on a fresh QueryRequest turns the raw reply into its typed
            // response. The cast fails if the reply was not parsed as a welcome.
            WelcomeResponse welcome = (WelcomeResponse)new QueryRequest().CreateResponseType(reply);
            Assert.Equal(0x12C, welcome.DeviceID);
            Assert.Equal(0x00A0B0C0D0E0UL, welcome.SerialNumber);
            Assert.Equal(1, welcome.BoardCount);
            // Boards[0] carries the minor parts of the board and firmware revisions given in the
            // WELCOME comment.
            Assert.Equal(3, welcome.Boards[0].BoardRevisionMinor);
            Assert.Equal(5, welcome.Boards[0].FirmwareRevisionMinor);
        }

        [Fact]
        public void TcpRequestGetsItsTypedReply()
        {
            string received = null;
            using (LoopbackDevice device = new LoopbackDevice(request => { received = Encoding.ASCII.GetString(request); return Encoding.ASCII.GetBytes(WELCOME); }))
            {
                // Reader and writer share the peer's one stream. The clear-text encryptor and
                // decryptor leave the formatted text unchanged.
                Messenger messenger = new Messenger(new TcpMessageReader(device.Stream), new TcpMessageWriter(device.Stream), new TcpMessageFormatter(), new TcpMessageParser(), new ClearTextEncryptor(), new ClearTextDecryptor());

                AssertWelcome(messenger.WriteMessageAndReadToResponse(new QueryRequest()));
                Assert.Equal("01 0000 FFFF QRY 000000\r\0", received);
            }
        }

        [Fact]
        public void TcpReplyLongerThanOneReadIsReadWhole()
        {
            string company = new string('A', 250);
            string reply = "01 FFFF 0001 DAT 02000100B0011234FF000064000000393000008085746780D8DB700102 05Smith04Anna01J0000FA" + company + "\r\0";
            using (LoopbackDevice device = new LoopbackDevice(request => Encoding.ASCII.GetBytes(reply)))
            {
                Messenger messenger = new Messenger(new TcpMessageReader(device.Stream), new TcpMessageWriter(device.Stream), new TcpMessageFormatter(), new TcpMessageParser(), new ClearTextEncryptor(), new ClearTextDecryptor());
                RequestCardholderRecord request = new RequestCardholderRecord { RecordID = 1 };

                CardholderRecord cardholder = (CardholderRecord)request.CreateResponseType(messenger.WriteMessageAndReadToResponse(request));
                Assert.Equal(company, cardholder.CompanyName);
            }
        }

        [Theory]
        [InlineData(1)]
        [InlineData(2)] // a second frame in the same read
        public void EncryptedRequestGetsItsTypedReply(int frames)
        {
            string received = null;
            using (Aes aes = Aes.Create())
            using (LoopbackDevice device = new LoopbackDevice(request =>
            {
                received = Encoding.ASCII.GetString(aes.DecryptEcb(request, PaddingMode.None)).TrimEnd('\0');
                byte[] plain = Encoding.ASCII.GetBytes("0000" + WELCOME);
                // The plaintext is rounded up to whole 16-byte blocks. WELCOME is 55 characters,
                // plus 4 gives 59, and (59+15)/16*16 = 64.
                Array.Resize(ref plain, (plain.Length + 15) / 16 * 16);
                byte[] cipher = aes.EncryptEcb(plain, PaddingMode.None);
                // The length counts the whole frame: 1 SOH + 2 length bytes + cipher + 1 EOT. With
                // 64 cipher bytes that is 68, written low byte first (68, 0).
                int length = cipher.Length + 4;
                byte[] frame = new byte[] { (byte)ControlCode.SOH, (byte)length, (byte)(length >> 8) }.Concat(cipher).Concat(new[] { (byte)ControlCode.EOT }).ToArray();
                // With frames = 2 the same frame is sent twice in one write. The test still
                // expects a single correct welcome from the first frame.
                return Enumerable.Repeat(frame, frames).SelectMany(b => b).ToArray();
            }))
            {
                // The key is set before any request is sent, so the peer's handler decrypts with
                // the same key as the messenger.
                aes.Key = Key;
                Messenger messenger = new Messenger(new RijndaelMessageReader(device.Stream), new TcpMessageWriter(device.Stream), new TcpMessageFormatter(), new TcpMessageParser(), new RijndaelMessageEncryptor(Key), new RijndaelMessageDecryptor(Key));

                AssertWelcome(messenger.WriteMessageAndReadToResponse(new QueryRequest()));
                Assert.Equal("01 0000 FFFF QRY 000000\r", received);
            }
        }

        [Fact]
        public void UdpEventsAreRaisedWithTheirSequenceId()
        {
            BlockingCollection<Message> received = new BlockingCollection<Message>();
            using (UdpClient socket = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            using (UdpClient device = new UdpClient())
            {
                MessageListener listener = new MessageListener(new UdpMessageReader(socket), new ClearTextDecryptor(), new UdpMessageParser());
                listener.MessageReceived += (sender, message, source) => received.Add(message);
                listener.StartListening();
                try
                {
                    // Each datagram starts with two raw bytes ahead of the message text.
                    foreach (string datagram in new[] { "\x81\x02" + "01 FFFF 0001 EVT 08FFFF000301000E\r\0", "\x05\x90" + "01 FFFF 0001 PTS 67748580020005000100060100\r\0" })
                    {
                        // Latin1 maps \x81 and \x90 to single bytes of the same value, which an
                        // ASCII encoding could not do.
                        byte[] bytes = Encoding.Latin1.GetBytes(datagram);
                        device.Send(bytes, bytes.Length, (IPEndPoint)socket.Client.LocalEndPoint);
                    }

                    Message message;
                    // TryTake waits up to 5 seconds for the listener's handler, which runs apart
                    // from the test thread, to add the message.
                    Assert.True(received.TryTake(out message, 5000));
                    UdpEventNotification notification = Assert.IsType<UdpEventNotification>(message);
                    Assert.Equal(0x0281, notification.SequenceId);
                    // The verify message carries the sequence id as four uppercase hex digits.
                    Assert.Equal("0281", new UDPEventVerify(notification.SequenceId).Data);

                    Assert.True(received.TryTake(out message, 5000));
                    UdpPointStatusChange change = Assert.IsType<UdpPointStatusChange>(message);
                    Assert.Equal(0x9005, change.SequenceId);
                    Assert.Equal(2, change.Count);
                    Assert.Equal(new ushort[] { 5, 6 }, new[] { change.PointIndex[0], change.PointIndex[1] });
                    Assert.Equal(new byte[] { 0, 1, 1, 0 }, new[] { change.PreviousStatus[0].Bits, change.CurrentStatus[0].Bits, change.PreviousStatus[1].Bits, change.CurrentStatus[1].Bits });

                    // Stopping and then starting again must leave the listener able to receive.
                    // The next datagram, with sequence id 0x0282, checks this.
                    listener.StopListening();
                    listener.StartListening();
                    byte[] again = Encoding.Latin1.GetBytes("\x82\x02" + "01 FFFF 0001 EVT 08FFFF000301000E\r\0");
                    device.Send(again, again.Length, (IPEndPoint)socket.Client.LocalEndPoint);
                    Assert.True(received.TryTake(out message, 5000));
                    Assert.Equal(0x0282, ((UdpEventNotification)message).SequenceId);
                }
                finally
                {
                    // Stopping in finally ends listening even when an assertion above throws.
                    listener.StopListening();
                }
            }
        }

        [Fact]
        public async Task HttpTransactorSendsTheRequestAsThePath()
        {
            // Binding a TcpListener to port 0 finds a free port. It is stopped right away so the
            // HttpListener can bind that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            using (HttpListener device = new HttpListener())
            {
                device.Prefixes.Add("http://127.0.0.1:" + port + "/");
                device.Start();
                // GetContext blocks until one request arrives, so the peer runs on its own task,
                // started before TransactMessage sends.
                Task<string> path = Task.Run(() =>
                {
                    HttpListenerContext context = device.GetContext();
                    byte[] reply = Encoding.ASCII.GetBytes(WELCOME);
                    context.Response.OutputStream.Write(reply, 0, reply.Length);
                    context.Response.Close();
                    // The request text travels as the URL path, with spaces and control characters
                    // percent-encoded. Unescaping restores the plain text.
                    return Uri.UnescapeDataString(context.Request.Url.AbsolutePath);
                });
                TransactionMessenger messenger = new TransactionMessenger(new HttpMessageTransactor(new Uri("http://127.0.0.1:" + port + "/")), new TcpMessageFormatter(), new TcpMessageParser(), new ClearTextEncryptor(), new ClearTextDecryptor());

                AssertWelcome(messenger.TransactMessage(new QueryRequest(), 5000));
                // Only the start is checked, since characters after the request text may also
                // appear in the path.
                Assert.StartsWith("/01 0000 FFFF QRY 000000", await path);
            }
        }

        [Fact]
        public void TcpTransactorReturnsTheReply()
        {
            using (LoopbackDevice device = new LoopbackDevice(request => Encoding.ASCII.GetBytes(WELCOME)))
            {
                TransactionMessenger messenger = new TransactionMessenger(new MessageTransactor(new TcpMessageWriter(device.Stream), new TcpMessageReader(device.Stream)), new TcpMessageFormatter(), new TcpMessageParser(), new ClearTextEncryptor(), new ClearTextDecryptor());

                AssertWelcome(messenger.TransactMessage(new QueryRequest()));
            }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void SilentDeviceTimesOutAtTheSetTime(bool encrypted)
        {
            // The peer answers every request with no bytes, so no reply ever arrives.
            using (LoopbackDevice device = new LoopbackDevice(request => new byte[0]))
            {
                DateTime start = DateTime.Now;
                Message reply;
                if (encrypted)
                {
                    // On the encrypted path the 200 ms limit is set on the reader, and ReadMessage
                    // is called without sending anything.
                    RijndaelMessageReader reader = new RijndaelMessageReader(device.Stream) { Timeout = 200 };
                    reply = new Messenger(reader, new TcpMessageWriter(device.Stream), new TcpMessageFormatter(), new TcpMessageParser(), new RijndaelMessageEncryptor(Key), new RijndaelMessageDecryptor(Key)).ReadMessage();
                }
                else
                {
                    Messenger messenger = new Messenger(new TcpMessageReader(device.Stream), new TcpMessageWriter(device.Stream), new TcpMessageFormatter(), new TcpMessageParser(), new ClearTextEncryptor(), new ClearTextDecryptor());
                    // On the clear path the 200 ms limit comes from the request's
                    // MaximumExecutionTime.
                    reply = messenger.WriteMessageAndReadToResponse(new QueryRequest { MaximumExecutionTime = 200 });
                }

                Assert.Null(reply);
                // The 3-second bound is far above 200 ms, so it tolerates scheduling delays but
                // fails if the read waits on without limit.
                Assert.True(DateTime.Now - start < TimeSpan.FromSeconds(3));
            }
        }

#pragma warning disable CS0618 // MessageStream is obsolete but still public
        [Fact]
        public void MessageStreamCarriesMessagesClearAndEncrypted()
        {
            Queue<int> bytes = new Queue<int>();
            MessageStream stream = new MessageStream(() => bytes.Count > 0 ? bytes.Dequeue() : -1, value => { bytes.Enqueue(value); return true; }, Key);
            TableSizeRequest request = new TableSizeRequest { TableID = TableIndex.EventLog };

            Assert.True(stream.SendMessage(request));
            Message clear = stream.ReceiveMessage();
            Assert.Equal(new[] { "SIZ", "08" }, new[] { clear.Command, clear.Data.TrimEnd('\r', '\0') });
            bytes.Clear(); // the NUL after the CR, where ReceiveMessage stops

            Assert.True(stream.SendEncryptedMessage(request));
            byte[] frame = bytes.Select(b => (byte)b).ToArray();
            // The header is 0xFF and then a little-endian length of 35, which is 32 cipher bytes
            // plus the 3 header bytes.
            Assert.Equal(new byte[] { 0xFF, 32 + 3, 0 }, frame.Take(3));
            // Decoding the frame as Latin1 shows no plain command text, confirming the payload was
            // encrypted.
            Assert.DoesNotContain("SIZ", Encoding.Latin1.GetString(frame));
            Message decrypted = stream.ReceiveEncryptedMessage();
            Assert.Equal(new[] { "SIZ", "08" }, new[] { decrypted.Command, decrypted.Data.TrimEnd('\r', '\0') });
            Assert.Null(stream.ReceiveEncryptedMessage()); // nothing more to read

            Message largest = new Message { Command = "DAT", Data = new string('A', 230) };
            Assert.True(stream.SendEncryptedMessage(largest));
            // 230 data characters give 256 cipher bytes after the 3-byte header.
            Assert.Equal(3 + 256, bytes.Count);
            Assert.Equal(largest.Data, stream.ReceiveEncryptedMessage().Data);

            RecordRequest select = new RecordRequest { TableID = TableIndex.EventLog, RecordID = 0x9F };
            Assert.True(stream.SendEncryptedMessage(select));
            // The last cipher byte happens to equal CR. The next assertion shows the whole frame
            // is still decoded, not cut at that byte.
            Assert.Equal(13, bytes.Last()); // its ciphertext ends in a CR
            Assert.Equal(select.Data, stream.ReceiveEncryptedMessage().Data);
        }
#pragma warning restore CS0618

        [Fact]
        public void XmlParserReadsTheMessageInsideTheDataTags()
        {
            // The parser takes the message text from inside the DATA element and parses it like a
            // plain reply.
            Assert.Equal(OKResponse.CommandWord, new XmlMessageParser().ParseMessage("<DATA>01 FFFF 0001 OK</DATA>").Command);
        }
    }
}
