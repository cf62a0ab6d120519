/*
 * Writes one already-encrypted message string; Messenger calls it last.
 */
namespace garbenia.device.sdk
{
    public interface IMessageWriter
    {
        void WriteMessage(string message);
    }
}
