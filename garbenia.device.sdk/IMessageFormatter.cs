/*
 * Turns a Message into the string that Messenger encrypts and writes.
 */
namespace garbenia.device.sdk
{
    public interface IMessageFormatter
    {
        string FormatMessage(Message message);
    }
}
