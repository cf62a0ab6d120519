/*
 * Byte-coded record status: 0 unallocated, 1 active, 2 deleted.
 */
namespace garbenia.device.sdk
{
    public enum RecordStatus : byte
    {
        Unallocated = 0x00,
        Active = 0x01,
        Deleted = 0x02
    }
}
