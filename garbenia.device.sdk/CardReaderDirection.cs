/*
 * Reader direction as a 16-bit value: 0 for In, 1 for Out.
 */
using System;

namespace garbenia.device.sdk
{
    public enum CardReaderDirection: UInt16
    {
        In = 0x0000,
        Out = 0x0001
    }
}
