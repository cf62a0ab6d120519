/*
 * Reads one raw message string, optionally reporting its source and bounded by a timeout.
 */
namespace garbenia.device.sdk
{
    public interface IMessageReader
    {
        string ReadMessage();
        string ReadMessage(out string source);
        string ReadMessage(int timeout);
        string ReadMessage(out string source, int timeout);
    }
}
