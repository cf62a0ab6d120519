/*
 * Sends a message and returns the parsed reply by chaining five injected stages in a fixed order:
 * format the message to text, encrypt that text, exchange it through the transactor, decrypt the
 * reply, then parse it back into a message. All five collaborators are set once in the constructor
 * and never replaced.
 */
namespace garbenia.device.sdk
{
    using System.Diagnostics;

    public class TransactionMessenger
    {
        private readonly IMessageTransactor messageTransactor;
        private readonly IMessageDecryptor messageDecryptor;
        private readonly IMessageEncryptor messageEncryptor;
        private readonly IMessageParser messageParser;
        private readonly IMessageFormatter messageFormatter;

        public TransactionMessenger(IMessageTransactor transactor, IMessageFormatter formatter, IMessageParser parser, IMessageEncryptor encryptor, IMessageDecryptor decryptor)
        {
            this.messageTransactor = transactor;
            this.messageFormatter = formatter;
            this.messageParser = parser;
            this.messageEncryptor = encryptor;
            this.messageDecryptor = decryptor;
        }

        public Message TransactMessage(Message  message, int timeout)
        {
            // Each stage consumes the previous stage's string, so encryption must follow
            // formatting and decryption must precede parsing.
            var formattedMessage = this.messageFormatter.FormatMessage(message);
            var encryptedMessage = this.messageEncryptor.EncryptMessage(formattedMessage);
            var responseMessage = this.messageTransactor.TransactMessage(encryptedMessage, timeout);
            var decryptedMessage = this.messageDecryptor.DecryptMessage(responseMessage);

            // An empty reply is only traced; the parser still receives it, so how a missing
            // response surfaces depends on the parser.
            if(string.IsNullOrEmpty(decryptedMessage))
            {
                Trace.WriteLine("Message did not receive a response");
            }

            return this.messageParser.ParseMessage(decryptedMessage);
        }

        /// <summary>
        /// Same pipeline as the timed overload, but no timeout is passed to the transactor.
        /// </summary>
        public Message TransactMessage(Message message)
        {
            var formattedMessage = this.messageFormatter.FormatMessage(message);
            var encryptedMessage = this.messageEncryptor.EncryptMessage(formattedMessage);
            var responseMessage = this.messageTransactor.TransactMessage(encryptedMessage);
            var decryptedMessage = this.messageDecryptor.DecryptMessage(responseMessage);

            if (string.IsNullOrEmpty(decryptedMessage))
            {
                Trace.WriteLine("Message did not receive a response");
            }

            return this.messageParser.ParseMessage(decryptedMessage);
        }
    }
}
