/*
 * Sends a message string and returns the reply, with an optional timeout.
 */
namespace garbenia.device.sdk
{
    public interface IMessageTransactor
    {
        string TransactMessage(string message);
        string TransactMessage(string message, int timeout);
    }
}
