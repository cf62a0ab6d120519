/*
 * Declares a delegate that takes a String and an Int32 length and returns a Boolean.
 */
using System;

namespace garbenia.device.sdk
{
    public delegate Boolean PutBytes(String value, Int32 length);
}
