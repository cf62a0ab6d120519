/*
 * Defines the point record for anti-passback communication. The parameterless constructor presets
 * the type, flags and length for a new record, while the Message overload leaves every value to
 * the base constructor.
 */
using System;

namespace garbenia.device.sdk
{
    public class APBCommunicationRecord : PointRecord
    {
        /// <summary>
        /// These four masks combine to 0x1000 | 0x0100 | 0x8000 | 0x0010 = 0x9110.
        /// </summary>
        private const PointFlagMasks IPOINT_FLAG_APB_PUBLISHER = PointFlagMasks.IPOINT_FLAG_INITIAL_TICK_EN
                                                          | PointFlagMasks.IPOINT_FLAG_INITIAL_FORCE_EVENT_EN
                                                          | PointFlagMasks.IPOINT_FLAG_POINT_ENABLED
                                                          | PointFlagMasks.IPOINT_FLAG_INITIAL_POINT_FORCE_EVENT;

	    private const byte RECORD_LENGTH = 66;

        public APBCommunicationRecord()
        {
            PointType = PointType.AntiPassbackCommunication;
            Flags = IPOINT_FLAG_APB_PUBLISHER;
            RecordLength = RECORD_LENGTH;
        }

        public APBCommunicationRecord(Message source) : base(source) { }
    }
}
