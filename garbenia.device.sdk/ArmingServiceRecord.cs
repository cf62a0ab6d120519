namespace garbenia.device.sdk
{
    using System.Text;

    /// <summary>
    /// A class that represents one Arming Service record
    /// </summary>
    public class ArmingServiceRecord : PointRecord
    {
        #region internal methods
        /// <summary>
        /// Initial flags for a new arming service point; compared with the alarm service set it
        /// drops the schedule and poll-event enables and adds INITIAL_POINT_FORCE_EVENT.
        /// </summary>
        private const PointFlagMasks IPOINT_FLAG_SERVICE =
           PointFlagMasks.IPOINT_FLAG_INITIAL_TICK_EN |
           PointFlagMasks.IPOINT_FLAG_INITIAL_FORCE_EVENT_EN |
           PointFlagMasks.IPOINT_FLAG_POINT_ENABLED |
           PointFlagMasks.IPOINT_FLAG_INITIAL_POINT_FORCE_EVENT;
        /// <summary>
        /// Create a new point record
        /// </summary>
        public ArmingServiceRecord()
        {
            // Defaults apply only to points built from scratch; no Tick is set here, unlike the
            // alarm service.
            PointType = PointType.ArmingService;
            Flags = IPOINT_FLAG_SERVICE;
            RecordLength = 66;
        }
        /// <summary>
        /// Create a new point record from the supplied Message
        /// </summary>
        /// <param name="source">The message that contains the data for this record</param>
        public ArmingServiceRecord(Message source)
            : base(source)
        {

        }

        /// <summary>
        /// Parses a point record-specific formatted string
        /// </summary>
        /// <param name="unparsedData">the string to parse</param>
        /// <returns>the position in the string where the parsing ended</returns>
        protected override int ParseData(string unparsedData)
        {
            // The base parses the common point fields and returns where the arming service fields
            // start.
            int position = base.ParseData(unparsedData);

            // Order must match FormatData: seven UInt16 values of 4 hex characters, four schedule
            // bytes, then PrivilegeSlot, 28 + 8 + 2 = 38 characters.
            StatusSubscriber = DataParser.ParseUInt16(unparsedData, ref position, true);
            InputPublisher = DataParser.ParseUInt16(unparsedData, ref position, true);
            OutputSubscriber = DataParser.ParseUInt16(unparsedData, ref position, true);
            WarningSubscriber = DataParser.ParseUInt16(unparsedData, ref position, true);
            TriggerPublisher = DataParser.ParseUInt16(unparsedData, ref position, true);
            ConditionPublisher = DataParser.ParseUInt16(unparsedData, ref position, true);
            ResetPublisher = DataParser.ParseUInt16(unparsedData, ref position, true);
            // Schedules is a fixed 4-element array filled in place.
            for (int i = 0; i < Schedules.Length; i++)
            {
                Schedules[i] = DataParser.ParseByte(unparsedData, ref position);
            }
            // PrivilegeSlot is a single byte, 2 hex characters, after the schedules.
            PrivilegeSlot = DataParser.ParseByte(unparsedData, ref position);
            return position;
        }
        /// <summary>
        /// Formats a point record-specific formatted string
        /// </summary>
        /// <returns>The formated string</returns>
        protected override string FormatData()
        {
            var data = new StringBuilder();

            // Base fields first, then the same order ParseData reads; swapping any two lines would
            // shift every later field.
            data.Append(base.FormatData());
            data.Append(DataFormatter.FormatUInt16( StatusSubscriber, true));
            data.Append(DataFormatter.FormatUInt16( InputPublisher , true));
            data.Append(DataFormatter.FormatUInt16(OutputSubscriber , true));
            data.Append(DataFormatter.FormatUInt16( WarningSubscriber, true));
            data.Append(DataFormatter.FormatUInt16( TriggerPublisher , true));
            data.Append(DataFormatter.FormatUInt16( ConditionPublisher, true));
            data.Append(DataFormatter.FormatUInt16( ResetPublisher , true));
            for (int i = 0; i < Schedules.Length; i++)
            {
                data.Append(DataFormatter.FormatByte(Schedules[i]));
            }
            data.Append(DataFormatter.FormatByte(PrivilegeSlot));

            return data.ToString();
        }
        #endregion
        #region public interface
        /// <summary>
        ///  Get or set the Condition Publisher for the Arming Service Record.
        /// </summary>
        /// <value>publisher index</value>
        public ushort ConditionPublisher { get; set; }

        /// <summary>
        ///  Get or set the Input Publisher for the Arming Service Record.
        /// </summary>
        /// <value> publisher index</value>
        public ushort InputPublisher { get; set;}

        /// <summary>
        ///  Get or set the Output Subscriber for the Arming Service Record.
        /// </summary>
        /// <value> a subscriber</value>
        public ushort OutputSubscriber { get; set; }

        /// <summary>
        /// Get or set the Privilege Slot for the Arming Service Record.
        /// </summary>
        public byte PrivilegeSlot { get; set; }

        /// <summary>
        /// Get or set the Reset Publisher for the Arming Service Record.
        /// </summary>
        /// <value>   an index of a publisher point.</value>
        public ushort ResetPublisher { get; set; }

        /// <summary>
        ///  Get or set the Status Subscriber for the Arming Service Record.
        /// </summary>
        /// <value> an index of a point</value>
        public ushort StatusSubscriber { get; set; }

        /// <summary>
        ///  Get or set Trigger Publisher for the Arming Service Record.
        /// </summary>
        /// <value>   an index of a point</value>
        public ushort TriggerPublisher { get; set; }

        /// <summary>
        ///  Get or set Warning Subscriber for the Arming Service Record.
        /// </summary>
        /// <value>an index of a point</value>
        public ushort WarningSubscriber { get; set; }

        /// <summary>
        ///  Get the four schedules that will be used for Arming
        /// </summary>
        /// <remarks>Schedules are numbered from 0 to 3.</remarks>
        public readonly byte[] Schedules = new byte[4];
        #endregion

    }
}
