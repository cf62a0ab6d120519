namespace garbenia.device.sdk
{
    /// <summary>
    /// Defines the record of the system manager point.
    /// </summary>
    public class UpdateSystemManagerRecord : UpdatePointRecord
    {
        /// <summary>
        /// Tick is enabled here, unlike the term and trigger points.
        /// </summary>
        private const PointFlagMasks IPOINT_FLAG_SYSTEM =
            PointFlagMasks.IPOINT_FLAG_INITIAL_TICK_EN |
            PointFlagMasks.IPOINT_FLAG_POINT_ENABLED;

        private const ushort IPOINT_TICK_SYSTEM = 1;

        private const byte RECORD_LENGTH = 66;

        /// <summary>
        /// Create a default system manager point.
        /// </summary>
        public UpdateSystemManagerRecord()
        {
            // The implicit base() runs first. These lines replace only the tick, point type, flags
            // and length, with a tick of 1.
            Tick = IPOINT_TICK_SYSTEM;
            PointType = PointType.SystemManager;
            Flags = IPOINT_FLAG_SYSTEM;
            RecordLength = UpdateSystemManagerRecord.RECORD_LENGTH;
        }

        /// <summary>
        /// Create a record for the system manager point from the attributes of a different message. 
        /// </summary>
        public UpdateSystemManagerRecord(Message source)
            : base(source) {}

        /// <summary>
        /// Create a record for the system manager from a system manager record.
        /// </summary>
        public UpdateSystemManagerRecord(SystemManagerRecord record)
            : base(record) {}
    }
}
