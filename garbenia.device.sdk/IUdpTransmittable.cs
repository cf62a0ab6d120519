/*
 * Gives a message a readable and writable 16-bit sequence ID.
 */
using System;

namespace garbenia.device.sdk
{
    public interface IUdpTransmittable
    {
        UInt16 SequenceId { get; set; }
    }
}
