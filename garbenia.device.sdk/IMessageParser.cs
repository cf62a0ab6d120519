/*
 * Builds a Message from decrypted text; Messenger and MessageListener both use it.
 */
namespace garbenia.device.sdk
{
    public interface IMessageParser
    {
        Message ParseMessage(string message);
    }
}
