/*
 * An EVT notification that also carries a settable 16-bit SequenceId and is marked
 * IUdpTransmittable.
 */
using System;

namespace garbenia.device.sdk
{
    public class UdpEventNotification : EventNotification, IUdpTransmittable
    {
        public UdpEventNotification()
            : base()
        {
        }

        public UdpEventNotification(Message source) : base(source) { }

        public UInt16 SequenceId { get; set; }
    }
}
