/*
 * Byte-coded daylight saving method; the values 0, 1 and 255 are named.
 */
namespace garbenia.device.sdk
{
    public enum DaylightSavingsTimeMethod : byte
    {
        DST_None = 0,
        DST_ByPivot = 1,
        DST_Always = 255
    }
}
