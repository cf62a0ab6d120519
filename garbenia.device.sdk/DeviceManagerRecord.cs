/*
 * Defines the device manager point record. Its default constructor sets the point type, the
 * enabled and initial-tick flags, a record length of 66 and a tick of 550. It overrides no parsing
 * or formatting, so its data layout is that of PointRecord.
 */
namespace garbenia.device.sdk {
    using System;

    public class DeviceManagerRecord : PointRecord {
        private const PointFlagMasks POINT_FLAGS = PointFlagMasks.IPOINT_FLAG_INITIAL_TICK_EN | PointFlagMasks.IPOINT_FLAG_POINT_ENABLED;
        private const ushort POINT_TICK = 550;
        private const byte RECORD_LENGTH = 66;

        public DeviceManagerRecord() {
            PointType = PointType.DeviceManager;
            Flags = POINT_FLAGS;
            RecordLength = RECORD_LENGTH;
            Tick = POINT_TICK;
        }

        public DeviceManagerRecord(Message source)
            : base(source) {
        }
    }
}
