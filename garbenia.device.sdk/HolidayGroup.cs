/*
 * Seven holiday groups, each a single bit of a byte, so several can be combined into one mask.
 */
namespace garbenia.device.sdk
{
    public enum HolidayGroup: byte
    {
        Group1 = 0x01,
        Group2 = 0x02,
        Group3 = 0x04,
        Group4 = 0x08,
        Group5 = 0x10,
        Group6 = 0x20,
        Group7 = 0x40
    }
}
