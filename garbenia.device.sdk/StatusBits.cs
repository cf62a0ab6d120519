/*
 * One status bit per flag in a byte; for example, Armed | Schedule is 0x04 | 0x40 = 0x44.
 */
using System;

namespace garbenia.device.sdk
{
    [Flags]
    public enum StatusBits: byte
    {
        InternalValue = 0x01,
        Trouble = 0x02,
        Armed = 0x04,
        Invert = 0x08,
        OverrideEnabled = 0x10,
        OverrideValue = 0x20,
        Schedule = 0x40,
        FinalValue = 0x80
    }
}
