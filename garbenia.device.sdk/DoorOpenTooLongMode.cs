/*
 * 16-bit setting for door-open-too-long handling, with values 0 to 2.
 */
namespace garbenia.device.sdk
{
    public enum DoorOpenTooLongMode : ushort
    {
        Disabled,
        Normal,
        InfiniteDelay
    }
}
