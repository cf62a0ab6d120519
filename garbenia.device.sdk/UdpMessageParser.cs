/*
 * Turns a received UDP datagram, held as a string, into a Message, treating the first two bytes as
 * a sequence number and the rest as the message. Event notifications and point status changes are
 * rewrapped in UDP types that carry the sequence number; any other command comes back as a plain
 * Message without it.
 */
using System;
using System.Text;

namespace garbenia.device.sdk
{
    public class UdpMessageParser : IMessageParser
    {
        #region IMessageParser Members

        public Message ParseMessage(String message)
        {
            // Latin1 maps each character from U+0000 to U+00FF to one byte, so the datagram bytes
            // come back unchanged.
            byte[] bytes = Encoding.Latin1.GetBytes(message);
            // Little-endian: bytes 0x34 then 0x12 give sequence 0x1234. A string shorter than two
            // characters throws IndexOutOfRangeException here.
            int sequenceId = bytes[0] | (bytes[1] << 8);

            Message newMessage = new Message();
            byte[] newbytes = new byte[bytes.Length - 2];
            Array.Copy(bytes, 2, newbytes, 0, newbytes.Length);
            newMessage.RawBytes = newbytes;

            if (newMessage.Command == EventNotification.CommandWord)
            {
                newMessage = new UdpEventNotification(newMessage);
                ((IUdpTransmittable)newMessage).SequenceId = (UInt16)sequenceId;                
            }
            else if (newMessage.Command == PointStatusChange.CommandWord)
            {
                newMessage = new UdpPointStatusChange(newMessage);
                ((IUdpTransmittable)newMessage).SequenceId = (UInt16)sequenceId;
            }
            return newMessage;
        }


        #endregion
    }
}
