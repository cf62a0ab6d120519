/*
 * Declares a delegate that takes an Int32 and returns a Boolean.
 */
using System;

namespace garbenia.device.sdk
{
    public delegate Boolean PutByte(Int32 value);
}
