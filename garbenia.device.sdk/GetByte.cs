/*
 * Declares a parameterless delegate that returns an Int32.
 */
using System;

namespace garbenia.device.sdk
{
    public delegate Int32 GetByte();
}
