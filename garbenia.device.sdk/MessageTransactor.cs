/*
 * Pairs one write with the next read over the injected writer and reader, and returns the raw
 * reply string.
 */
namespace garbenia.device.sdk
{
    public class MessageTransactor : IMessageTransactor
    {
        private readonly IMessageWriter writer;
        private readonly IMessageReader reader;

        public MessageTransactor(IMessageWriter writer, IMessageReader reader)
        {
            this.writer = writer;
            this.reader = reader;
        }

        public string TransactMessage(string message)
        {
            string rtn = null;
            // Both overloads lock the same instance, so concurrent callers cannot interleave their
            // writes or read each other's replies; the lock is held until the read returns.
            lock(this)
            {
                writer.WriteMessage(message);
                rtn = reader.ReadMessage();
            }
            return rtn;
        }

        public string TransactMessage(string message, int timeout)
        {
            string rtn = null;
            lock (this)
            {
                writer.WriteMessage(message);
                rtn = reader.ReadMessage(timeout);
            }
            return rtn;
        }
    }
}
