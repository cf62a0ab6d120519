/*
 * 16-bit output mode: 0 None, 1 on energize, 2 on de-energize.
 */
namespace garbenia.device.sdk
{
    public enum OutputMode : ushort
    {
        None = 0x00,
        OnEnergize = 0x01,
        OnDeEnergize = 0x02
    }
}
