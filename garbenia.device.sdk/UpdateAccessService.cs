/*
 * Extends UpdatePointRecord with an access service point's full settings. These are publisher and
 * subscriber references, smart relock and first-in options, anti-passback settings, four
 * schedules, a privilege slot and a first-in delay. It can start from defaults, from a received
 * message, or as a copy of an AccessServiceRecord. ParseData continues after the base fields and
 * FormatData appends after the base text in one fixed order, with three 16-bit words written as
 * zero and skipped on read.
 */
namespace garbenia.device.sdk {
    using System;
    using System.Text;

    public class UpdateAccessService : UpdatePointRecord {
        public UpdateAccessService() {
            PointType = PointType.AccessService;
            Flags = IPOINT_FLAGS_ACCESS;
            // Defaults for a new point: tick 4, relock on door open, anti-passback disabled and
            // record length 66.
            Tick = 4;

            SmartRelockMode = SmartRelockMode.OnDoorOpen;
            AntiPassbackMode = AntiPassbackMode.Disabled;

            RecordLength = 66;
        }

        public UpdateAccessService(Message source)
            : base(source) {
        }

        /// <summary>
        /// The base constructor handles its own fields from the record, and this body copies every
        /// field declared here. Schedules is copied element by element because the readonly array
        /// cannot be replaced.
        /// </summary>
        public UpdateAccessService(AccessServiceRecord record)
            : base(record) {
            AntiPassbackDelay = record.AntiPassbackDelay;
            AntiPassbackForgive = record.AntiPassbackForgive;
            AntiPassbackMode = record.AntiPassbackMode;
            AntiPassbackZoneIN = record.AntiPassbackZoneIN;
            AntiPassbackZoneOUT = record.AntiPassbackZoneOUT;
            ConditionPublisher = record.ConditionPublisher;
            DoorOpenTooLongSubscriber = record.DoorOpenTooLongSubscriber;
            DoorStatusPublisher = record.DoorStatusPublisher;
            FirstInDelay = record.FirstInDelay;
            FirstInEnabled = record.FirstInEnabled;
            InputPublisher = record.InputPublisher;
            LockStatusPublisher = record.LockStatusPublisher;
            OutputSubscriber = record.OutputSubscriber;
            PrivilegeSlot = record.PrivilegeSlot;
            ResetPublisher = record.ResetPublisher;
            SmartRelockMode = record.SmartRelockMode;
            SmartRelockPublisher = record.SmartRelockPublisher;
            StatusSubscriber = record.StatusSubscriber;
            TriggerPublisher = record.TriggerPublisher;
            WarningSubscriber = record.WarningSubscriber;

            for (int i = 0; i < Schedules.Length; i++) {
                Schedules[i] = record.Schedules[i];
            }
        }

        /// <summary>
        /// Flags for a new access point: enabled, with tick, schedule, poll-event and force-event
        /// behavior initially on.
        /// </summary>
        private const PointFlagMasks IPOINT_FLAGS_ACCESS = PointFlagMasks.IPOINT_FLAG_INITIAL_TICK_EN | PointFlagMasks.IPOINT_FLAG_INITIAL_SCHED_EN | PointFlagMasks.IPOINT_FLAG_INITIAL_POLL_EVENT_EN | PointFlagMasks.IPOINT_FLAG_INITIAL_FORCE_EVENT_EN | PointFlagMasks.IPOINT_FLAG_POINT_ENABLED;
        public ushort AntiPassbackDelay { get; set; }

        public byte AntiPassbackZoneIN { get; set; }

        public byte AntiPassbackZoneOUT { get; set; }

        public byte AntiPassbackForgive { get; set; }

        public AntiPassbackMode AntiPassbackMode { get; set; }

        public ushort ConditionPublisher { get; set; }

        public ushort DoorOpenTooLongSubscriber { get; set; }

        public ushort DoorStatusPublisher { get; set; }

        public byte FirstInDelay { get; set; }

        public bool FirstInEnabled { get; set; }

        public ushort InputPublisher { get; set; }

        public ushort LockStatusPublisher { get; set; }

        public ushort OutputSubscriber { get; set; }

        public byte PrivilegeSlot { get; set; }

        public ushort ResetPublisher { get; set; }

        public SmartRelockMode SmartRelockMode { get; set; }

        public ushort SmartRelockPublisher { get; set; }

        public readonly byte[] Schedules = new byte[4];

        public ushort StatusSubscriber { get; set; }

        public ushort TriggerPublisher { get; set; }

        public ushort WarningSubscriber { get; set; }

        protected override int ParseData(string unparsedData) {
            // Reads continue from the index where the base fields end.
            int position = base.ParseData(unparsedData);

            StatusSubscriber = DataParser.ParseUInt16(unparsedData, ref position);
            InputPublisher = DataParser.ParseUInt16(unparsedData, ref position);
            OutputSubscriber = DataParser.ParseUInt16(unparsedData, ref position);
            WarningSubscriber = DataParser.ParseUInt16(unparsedData, ref position);
            TriggerPublisher = DataParser.ParseUInt16(unparsedData, ref position);
            ConditionPublisher = DataParser.ParseUInt16(unparsedData, ref position);
            ResetPublisher = DataParser.ParseUInt16(unparsedData, ref position);
            DoorStatusPublisher = DataParser.ParseUInt16(unparsedData, ref position);
            LockStatusPublisher = DataParser.ParseUInt16(unparsedData, ref position);
            SmartRelockPublisher = DataParser.ParseUInt16(unparsedData, ref position);
            // The 16-bit word is cast straight to the enum, so a value with no named member is
            // kept as a number rather than rejected.
            SmartRelockMode = (SmartRelockMode)DataParser.ParseUInt16(unparsedData, ref position);
            // Only bit 0 counts, so 0x0003 still gives true; FormatData writes back 1 or 0.
            FirstInEnabled = ((DataParser.ParseUInt16(unparsedData, ref position) & 0x0001) != 0);
            DoorOpenTooLongSubscriber = DataParser.ParseUInt16(unparsedData, ref position);
            // Three 16-bit words are read and dropped to keep the position aligned. FormatData
            // writes zeros in their place, so whatever the device held there is not sent back.
            DataParser.ParseUInt16(unparsedData, ref position);
            DataParser.ParseUInt16(unparsedData, ref position);
            DataParser.ParseUInt16(unparsedData, ref position);
            AntiPassbackDelay = DataParser.ParseUInt16(unparsedData, ref position);
            // The anti-passback settings are single bytes, and the mode byte is cast to its enum
            // without a range check.
            AntiPassbackMode = (AntiPassbackMode)DataParser.ParseByte(unparsedData, ref position);
            AntiPassbackForgive = DataParser.ParseByte(unparsedData, ref position);
            AntiPassbackZoneIN = DataParser.ParseByte(unparsedData, ref position);
            AntiPassbackZoneOUT = DataParser.ParseByte(unparsedData, ref position);

            for (int i = 0; i < Schedules.Length; i++) {
                Schedules[i] = DataParser.ParseByte(unparsedData, ref position);
            }

            // PrivilegeSlot and FirstInDelay follow the schedules as the last two bytes of the
            // record.
            PrivilegeSlot = DataParser.ParseByte(unparsedData, ref position);
            FirstInDelay = DataParser.ParseByte(unparsedData, ref position);

            return position;
        }

        protected override string FormatData() {
            StringBuilder dataWord = new StringBuilder(100);

            dataWord.Append(base.FormatData());
            // Each field must sit in the position where ParseData reads it, with 16-bit values
            // using the true flag. Moving one line shifts every field after it.
            dataWord.Append(DataFormatter.FormatUInt16(StatusSubscriber, true));
            dataWord.Append(DataFormatter.FormatUInt16(InputPublisher, true));
            dataWord.Append(DataFormatter.FormatUInt16(OutputSubscriber, true));
            dataWord.Append(DataFormatter.FormatUInt16(WarningSubscriber, true));
            dataWord.Append(DataFormatter.FormatUInt16(TriggerPublisher, true));
            dataWord.Append(DataFormatter.FormatUInt16(ConditionPublisher, true));
            dataWord.Append(DataFormatter.FormatUInt16(ResetPublisher, true));
            dataWord.Append(DataFormatter.FormatUInt16(DoorStatusPublisher, true));
            dataWord.Append(DataFormatter.FormatUInt16(LockStatusPublisher, true));
            dataWord.Append(DataFormatter.FormatUInt16(SmartRelockPublisher, true));
            dataWord.Append(DataFormatter.FormatUInt16((ushort)SmartRelockMode, true));
            dataWord.Append(DataFormatter.FormatUInt16((ushort)(FirstInEnabled ? 1 : 0), true));
            dataWord.Append(DataFormatter.FormatUInt16(DoorOpenTooLongSubscriber, true));
            // Zero words fill the three positions ParseData skips.
            dataWord.Append(DataFormatter.FormatUInt16(0, true));
            dataWord.Append(DataFormatter.FormatUInt16(0, true));
            dataWord.Append(DataFormatter.FormatUInt16(0, true));
            dataWord.Append(DataFormatter.FormatUInt16(AntiPassbackDelay, true));
            dataWord.Append(DataFormatter.FormatByte((byte)AntiPassbackMode));
            dataWord.Append(DataFormatter.FormatByte(AntiPassbackForgive));
            dataWord.Append(DataFormatter.FormatByte(AntiPassbackZoneIN));
            dataWord.Append(DataFormatter.FormatByte(AntiPassbackZoneOUT));

            for (int i = 0; i < Schedules.Length; i++) {
                dataWord.Append(DataFormatter.FormatByte(Schedules[i]));
            }

            dataWord.Append(DataFormatter.FormatByte(PrivilegeSlot));
            dataWord.Append(DataFormatter.FormatByte(FirstInDelay));

            return dataWord.ToString();
        }
    }
}
