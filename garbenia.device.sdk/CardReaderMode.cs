/*
 * Reader operating modes numbered 0 to 4 from Off, stored as int.
 */
namespace garbenia.device.sdk
{
    public enum CardReaderMode
    {
        Off,
        Reader,
        ReaderAndKeypad,
        ExitRequest,
        Keypad,
    }
}
