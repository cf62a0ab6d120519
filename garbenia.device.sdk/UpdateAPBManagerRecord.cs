/*
 * Point record update for an anti-passback manager. Only the default constructor fills in the
 * tick, the point type, the enabled and initial-tick flags and the record length from the
 * constants below; the message and record constructors leave those to the base class.
 */
using System;

namespace garbenia.device.sdk
{
    /// <summary>
    /// Request to update an anti-passback manager to the device
    /// </summary>
    public class UpdateAPBManagerRecord : UpdatePointRecord
    {

        public UpdateAPBManagerRecord() : base()
        {
            Tick = POINT_TICK;
            PointType = PointType.AntiPassbackManager;
            Flags = IPOINT_FLAG_APB_MANAGER;
            RecordLength = RECORD_LENGTH;
        }

        #region Constructors

        public UpdateAPBManagerRecord(Message source)
            : base(source)
        {
        }

        public UpdateAPBManagerRecord(APBManagerRecord record)
            : base(record)
        {
        }
        #endregion

        #region Constants

        const PointFlagMasks IPOINT_FLAG_APB_MANAGER = PointFlagMasks.IPOINT_FLAG_POINT_ENABLED |
                                           PointFlagMasks.IPOINT_FLAG_INITIAL_TICK_EN;

        const UInt16 POINT_TICK = 2;

        const Byte RECORD_LENGTH = 66;

        #endregion
    }
}
