/*
 * Byte-coded keypad mode, from 0 Disabled to 4 PINOnly.
 */
namespace garbenia.device.sdk
{
    public enum KeypadMode : byte
    {
        Disabled,
        CardOnly,
        CardAndPIN,
        CardOrPIN,
        PINOnly
    }
}
