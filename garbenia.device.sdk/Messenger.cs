/*
 * Connects the message pipeline. Writing formats, encrypts and sends a Message, while reading
 * receives, decrypts and parses one. WriteMessageAndReadToResponse pairs the two for
 * request/response exchanges.
 */
namespace garbenia.device.sdk
{
    public class Messenger
    {
        private readonly IMessageReader messageReader;
        private readonly IMessageWriter messageWriter;
        private readonly IMessageDecryptor messageDecryptor;
        private readonly IMessageEncryptor messageEncryptor;
        private readonly IMessageParser messageParser;
        private readonly IMessageFormatter messageFormatter;

        public Messenger(IMessageReader reader, IMessageWriter writer, IMessageFormatter formatter, IMessageParser parser, IMessageEncryptor encryptor, IMessageDecryptor decryptor)
        {
            messageReader = reader;
            messageWriter = writer;
            messageFormatter = formatter;
            messageParser = parser;
            messageEncryptor = encryptor;
            messageDecryptor = decryptor;
        }

        public void WriteMessage(Message message)
        {
            string formattedMessage = messageFormatter.FormatMessage(message);
            string encryptedMessage = messageEncryptor.EncryptMessage(formattedMessage);
            messageWriter.WriteMessage(encryptedMessage);
        }

        public Message ReadMessage()
        {
            return ReadMessage(messageReader.ReadMessage());
        }

        public Message ReadMessage(int timeout)
        {
            return ReadMessage(messageReader.ReadMessage(timeout));
        }

        /// <summary>
        /// Both public reads go through this method, so decryption and parsing happen in one place.
        /// </summary>
        private Message ReadMessage(string receivedMessage)
        {
            string decryptedMessage = messageDecryptor.DecryptMessage(receivedMessage);
            return messageParser.ParseMessage(decryptedMessage);
        }

        public Message WriteMessageAndReadToResponse(RequestMessage message)
        {
            WriteMessage(message);

            // MaximumExecutionTime is the timeout for each read, not for the whole exchange, so
            // skipped replies extend the total wait.
            Message response = ReadMessage(message.MaximumExecutionTime);

            // Replies whose Command differs from ExpectedResponse are dropped. A null read ends
            // the loop and is returned to the caller.
            while (response != null && response.Command != message.ExpectedResponse)
            {
                response = ReadMessage(message.MaximumExecutionTime);
            }

            return response;
        }
    }
}
