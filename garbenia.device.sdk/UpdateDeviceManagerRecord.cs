/*
 * Point record update for a device manager. Only the default constructor applies the device
 * manager point type, the enabled and initial-tick flags, record length 66 and a tick of 550; the
 * other two constructors leave these to the base class and add no fields.
 */
using System;

namespace garbenia.device.sdk
{
    /// <summary>
    /// Update a device manager to the device
    /// </summary>
    public class UpdateDeviceManagerRecord : UpdatePointRecord
    {
        #region Constructors

        public UpdateDeviceManagerRecord()
            : base()
        {
            PointType = PointType.DeviceManager;
            Flags = POINT_FLAGS;
            RecordLength = RECORD_LENGTH;
            Tick = POINT_TICK;
        }

        public UpdateDeviceManagerRecord(Message source)
            : base(source)
        {
        }

        public UpdateDeviceManagerRecord(DeviceManagerRecord record)
            : base(record)
        {
        }
        #endregion

        #region Constants

        const PointFlagMasks POINT_FLAGS = PointFlagMasks.IPOINT_FLAG_POINT_ENABLED |
                                           PointFlagMasks.IPOINT_FLAG_INITIAL_TICK_EN;

        const UInt16 POINT_TICK = 550;

        const Byte RECORD_LENGTH = 66;

        #endregion
    }
}
