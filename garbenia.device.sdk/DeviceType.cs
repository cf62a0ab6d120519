/*
 * Byte-coded device type; only the value 9 is named.
 */
namespace garbenia.device.sdk
{
    public enum DeviceType : byte
    {
        eIDC = 9
    }
}
