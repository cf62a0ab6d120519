/*
 * 16-bit trigger mode, with values from 0 Idle through 5 Off.
 */
namespace garbenia.device.sdk
{
    public enum TriggerMode : ushort
    {
        Idle = 0x00,
        Pulse = 0x01,
        Follow = 0x02,
        Toggle = 0x03,
        On = 0x04,
        Off = 0x05
    }
}
