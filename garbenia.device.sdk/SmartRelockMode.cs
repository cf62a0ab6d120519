/*
 * 16-bit relock trigger: 0 on door close, 1 on door open.
 */
namespace garbenia.device.sdk
{
    public enum SmartRelockMode : ushort
    {
        OnDoorClose,
        OnDoorOpen
    }
}
