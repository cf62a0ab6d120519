/*
 * Combinable Wiegand format options: parity, bidirectional and PIN interpretation bits.
 */
using System;

namespace garbenia.device.sdk
{
    [Flags]
    public enum WiegandFormatFlags : ushort
    {
        ParityEnabled = 0x0001,
        Bidirectional = 0x0002,
        InterpretPIN = 0x0004
    }
}
