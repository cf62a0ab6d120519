/*
 * Receives messages on a background thread. The loop reads a raw string, decrypts it, parses it
 * and raises MessageReceived with the source the reader reported. StartListening and StopListening
 * control the loop through IsListening, and the handlers run on the worker thread, not on the
 * caller's thread.
 */
using System;
using System.Linq;
using System.Threading;
using System.Diagnostics;

namespace garbenia.device.sdk
{
    public class MessageListener
    {
        private readonly IMessageReader reader;
        private readonly IMessageDecryptor decryptor;
        private readonly IMessageParser parser;
        private Thread listenWorker;

        public MessageListener(IMessageReader reader, IMessageDecryptor decryptor, IMessageParser parser)
        {
            this.reader = reader;
            this.decryptor = decryptor;
            this.parser = parser;
            listenWorker = new Thread(Listener);
        }

        public void StartListening()
        {
            IsListening = true;
            // Calling this twice without StopListening in between throws ThreadStateException,
            // because a thread can be started only once.
            listenWorker.Start();
        }

        public void StopListening()
        {
            IsListening = false;
            // Join blocks until the worker finishes its current ReadMessage call and sees the
            // cleared flag, so a blocking reader delays the return.
            listenWorker.Join();
            listenWorker = new Thread(Listener); // a thread runs once: ready a new one for the next start
        }

        private void Listener()
        {
            string source = "";
            string incomingMessage = "";

            while (IsListening)
            {
                try
                {
                    incomingMessage = reader.ReadMessage(out source);
                    // Null or empty reads are skipped without raising the event.
                    if (!string.IsNullOrEmpty(incomingMessage))
                    {
                        Message parsedMessage = parser.ParseMessage(decryptor.DecryptMessage(incomingMessage));
                        if (MessageReceived != null)
                        {
                            MessageReceived(this, parsedMessage, source);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure in reading, decrypting, parsing or in a handler is logged and
                    // the loop goes on. If ReadMessage itself threw, incomingMessage may still
                    // hold the previous message.
                    Trace.WriteLine(string.Format("Exception thrown while processing message \"{0}\" from source [{1}]: {2}", incomingMessage, source, ex));
                    Trace.WriteLine(string.Format("Ignoring exception, will continue listening for messages."));
                }
            }            
        }

        public event MessageHandler MessageReceived;

        public bool IsListening { get; private set; }
    }
}
