namespace garbenia.device.sdk
{
    using System.Text;

    /// <summary>
    ///  Definiation for an Alarm Service record 
    /// </summary>
    public class AlarmServiceRecord : PointRecord
    {
        #region internal methods

        /// <summary>
        /// Initial flags for a new alarm service point; unlike the arming service set it has the
        /// schedule and poll-event enables but not INITIAL_POINT_FORCE_EVENT.
        /// </summary>
        private const PointFlagMasks IPOINT_FLAG_SERVICE =
                PointFlagMasks.IPOINT_FLAG_INITIAL_TICK_EN |
                PointFlagMasks.IPOINT_FLAG_INITIAL_SCHED_EN |
                PointFlagMasks.IPOINT_FLAG_INITIAL_POLL_EVENT_EN |
                PointFlagMasks.IPOINT_FLAG_INITIAL_FORCE_EVENT_EN |
                PointFlagMasks.IPOINT_FLAG_POINT_ENABLED;

        private const ushort POINT_TICK = 2;
        /// <summary>
        /// Default constructor for the alarm service points
        /// </summary>
        public AlarmServiceRecord()
        {
            // Defaults apply only to points built from scratch; RecordLength is left as the base
            // class sets it.
            PointType = PointType.AlarmService;
            Flags = IPOINT_FLAG_SERVICE;
            Tick = POINT_TICK;
        }

        /// <summary>
        /// Create a new point solely based on raw ascii data
        /// off of the wire
        /// </summary>
        /// <param name="source">A message that contains a point</param>
        public AlarmServiceRecord(Message source)
            : base(source) { }


        /// <summary>
        /// Parse out the point specific data of an alarm service point from a raw data string
        /// </summary>
        /// <param name="unparsedData">the raw data string</param>
        /// <returns>the position in the raw data string that is past the parsed data</returns>
        protected override int ParseData(string unparsedData)
        {
            // The base parses the common point fields and returns the offset where the alarm
            // service fields start.
            int pos = base.ParseData(unparsedData);

            // Order must match FormatData exactly. Each UInt16 takes 4 hex characters and each
            // byte 2, so this part is 5×4 + 4×2 + 4 = 32 characters.
            StatusSubscriber = DataParser.ParseUInt16(unparsedData,ref pos,true);
            InputPublisher = DataParser.ParseUInt16(unparsedData, ref pos, true);
            AbortDelay = DataParser.ParseUInt16(unparsedData, ref pos, true);
            OutputSubscriber = DataParser.ParseUInt16(unparsedData, ref pos, true);
            ConditionPublisher = DataParser.ParseUInt16(unparsedData, ref pos, true);

            // Schedules is a fixed 4-element array filled in place, so exactly four bytes are
            // read.
            for (int i = 0; i < Schedules.Length; i++)
            {
                Schedules[i] = DataParser.ParseByte(unparsedData, ref pos);
            }
            // Comes after the schedules, not with the other UInt16 fields.
            DoorOpenTooLongCondition = DataParser.ParseUInt16(unparsedData, ref pos, true);
            return pos;
        }

        /// <summary>
        /// Format the point specific data of an alarm service point  into a string
        /// </summary>
        /// <returns>The data in the record in the form of a string</returns>
        protected override string FormatData()
        {
            var data = new StringBuilder();

            // Base fields first, then the same order ParseData reads; swapping two lines would
            // shift every later field.
            data.Append(base.FormatData());

            data.Append(DataFormatter.FormatUInt16(StatusSubscriber, true));
            data.Append(DataFormatter.FormatUInt16(InputPublisher, true));
            data.Append(DataFormatter.FormatUInt16(AbortDelay, true));
            data.Append(DataFormatter.FormatUInt16(OutputSubscriber, true));
            data.Append(DataFormatter.FormatUInt16(ConditionPublisher, true));

            // Always writes four schedule bytes, since the array length cannot change.
            foreach (var schedule in Schedules)
            {
                data.Append(DataFormatter.FormatByte(schedule));
            }
            
            data.Append(DataFormatter.FormatUInt16(DoorOpenTooLongCondition, true));
            
            return data.ToString();
        }
        #endregion
        #region public interface
        /// <summary>
        /// Get or set the Abort Period in seconds for the alarm service.
        /// </summary>
        /// <remarks> Use zero to disable this feature.</remarks>
        public ushort AbortDelay { get; set; }

        /// <summary>
        /// Get or set the Condition Publisher for the Alarm Service Record.
        /// </summary>
        public ushort ConditionPublisher { get; set; }

        /// <summary>
        /// Get or set the Door Open too long condition. 
        /// </summary>
        public ushort DoorOpenTooLongCondition { get; set; }

        /// <summary>
        ///  Get or set the Input Publisher for the Alarm Service Record.
        /// </summary>
        public ushort InputPublisher { get; set; }

        /// <summary>
        /// Reflects when an Arming Service or Schedule stops arming an Alarm Service.
        /// </summary>
        public ushort OutputSubscriber { get; set; }

        /// <summary>
        /// Gets or Sets the Status Subscriber for the Address
        /// </summary>
        public ushort StatusSubscriber { get; set; }

        /// <summary>
        /// Gets or sets the Arming Schedules for this service.
        /// </summary>
        /// <remarks> These schedules are those schedules that an Arming Service uses to Arm the Alarm.
        /// Refer to the point index (below) for the Arming Service points using these schedules.</remarks>
        [System.Obsolete("Use the Schedules attribute instead.  Using this property will be ineffective")] 
        public int[] ArmingSchedule { get { return armingSchedule; } }

        /// <summary>
        /// Gets the schedules referenced by Arming Services to arm this alarm service.
        /// </summary>
        /// <remarks>Schedules are numbered from 0 to 3.</remarks>
        public readonly byte[] Schedules = new byte[4];

        #endregion
        #region private fields

        /// <summary>
        /// Two members that control the arming process and conditions
        /// </summary>
        private int[] armingSchedule = new int[4];
        #endregion
    }
}
