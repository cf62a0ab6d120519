/*
 * Signature of MessageListener.MessageReceived: the sender, the parsed message and the reader's
 * source string.
 */
namespace garbenia.device.sdk
{
    public delegate void MessageHandler(object sender, Message message, string source);
}
