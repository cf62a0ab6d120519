/*
 * Byte-sized board type code; only the values 1 and 2 are named.
 */
namespace garbenia.device.sdk
{
    public enum BoardType : byte
    {
        Microchip18F = 1,
        Microchip30F = 2
    }
}
