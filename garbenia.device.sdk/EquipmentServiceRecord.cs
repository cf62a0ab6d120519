/*
 * Extends PointRecord with an equipment service point's seven 16-bit publisher and subscriber
 * references, followed by four schedule bytes. ParseData first lets the base class consume its own
 * fields and continues from the position it returns. FormatData appends after the base text in the
 * same order, so this layout always follows the base layout. The default constructor enables the
 * point with tick, schedule and poll-event behavior initially on.
 */
namespace garbenia.device.sdk {
    using System;
    using System.Text;

    public class EquipmentServiceRecord : PointRecord {
        private const PointFlagMasks IPOINT_FLAG_SERVICE = PointFlagMasks.IPOINT_FLAG_INITIAL_TICK_EN |
            PointFlagMasks.IPOINT_FLAG_INITIAL_SCHED_EN | PointFlagMasks.IPOINT_FLAG_INITIAL_POLL_EVENT_EN |
            PointFlagMasks.IPOINT_FLAG_POINT_ENABLED;

        public EquipmentServiceRecord() {
            Flags = IPOINT_FLAG_SERVICE;
            PointType = PointType.EquipmentService;
        }

        /// <summary>
        /// Builds from a received message and does not apply the flags and point type set by the
        /// parameterless constructor.
        /// </summary>
        public EquipmentServiceRecord(Message source)
            : base(source) {
        }

        public ushort ResetPublisher { get; set; }

        public ushort ConditionPublisher { get; set; }

        public ushort TriggerPublisher { get; set; }

        public ushort WarningSubscriber { get; set; }

        public ushort OutputSubscriber { get; set; }

        public ushort InputPublisher { get; set; }

        public ushort StatusSubscriber { get; set; }

        public readonly byte[] Schedules = new byte[4];

        protected override int ParseData(string unparsedData) {
            // The base returns the index where its fields end, and every read below advances that
            // index through ref.
            int position = base.ParseData(unparsedData);

            // The order here is the reverse of the property declarations and must match FormatData
            // exactly: status, input, output, warning, trigger, condition, reset.
            this.StatusSubscriber = DataParser.ParseUInt16(unparsedData, ref position);
            this.InputPublisher = DataParser.ParseUInt16(unparsedData, ref position);
            this.OutputSubscriber = DataParser.ParseUInt16(unparsedData, ref position);
            this.WarningSubscriber = DataParser.ParseUInt16(unparsedData, ref position);
            this.TriggerPublisher = DataParser.ParseUInt16(unparsedData, ref position);
            this.ConditionPublisher = DataParser.ParseUInt16(unparsedData, ref position);
            this.ResetPublisher = DataParser.ParseUInt16(unparsedData, ref position);

            // Schedules always has four entries, so exactly four bytes are read here and four are
            // written by FormatData.
            for (int i = 0; i < Schedules.Length; i++) {
                this.Schedules[i] = DataParser.ParseByte(unparsedData, ref position);
            }

            return position;
        }

        protected override string FormatData() {
            StringBuilder dataWord = new StringBuilder();

            dataWord.Append(base.FormatData());
            // Each 16-bit field is written with the true flag, while ParseData uses the
            // two-argument ParseUInt16 form for the same fields.
            dataWord.Append(DataFormatter.FormatUInt16(this.StatusSubscriber, true));
            dataWord.Append(DataFormatter.FormatUInt16(this.InputPublisher, true));
            dataWord.Append(DataFormatter.FormatUInt16(this.OutputSubscriber, true));
            dataWord.Append(DataFormatter.FormatUInt16(this.WarningSubscriber, true));
            dataWord.Append(DataFormatter.FormatUInt16(this.TriggerPublisher, true));
            dataWord.Append(DataFormatter.FormatUInt16(this.ConditionPublisher, true));
            dataWord.Append(DataFormatter.FormatUInt16(this.ResetPublisher, true));

            for (int i = 0; i < Schedules.Length; i++) {
                dataWord.Append(DataFormatter.FormatByte(this.Schedules[i]));
            }

            return dataWord.ToString();
        }
    }
}
