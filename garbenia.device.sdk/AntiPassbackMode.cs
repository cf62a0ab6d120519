/*
 * Byte-sized anti-passback setting: 0 Disabled, 1 Soft, 2 Hard.
 */
namespace garbenia.device.sdk
{
    public enum AntiPassbackMode : byte
    {
        Disabled,
        Soft,
        Hard
    }
}
