/*
 * Holds one access-service point record and converts it to and from the device's text payload.
 * ParseData first lets the base PointRecord consume its part of the string, then reads this
 * class's fields from the index it returns. FormatData appends the same fields after the base
 * output, in the same order and widths. Any change to the field order or width in one method has
 * to be mirrored in the other, or every later field shifts.
 */
using System;
using System.Text;

namespace garbenia.device.sdk
{
    public class AccessServiceRecord : PointRecord
    {
        /// <summary>
        /// Flag set for a new access-service point: the point is enabled, and the initial tick,
        /// schedule, poll-event and force-event bits are on.
        /// </summary>
        private const PointFlagMasks IPOINT_FLAGS_ACCESS = PointFlagMasks.IPOINT_FLAG_INITIAL_TICK_EN |
                                                           PointFlagMasks.IPOINT_FLAG_INITIAL_SCHED_EN |
                                                           PointFlagMasks.IPOINT_FLAG_INITIAL_POLL_EVENT_EN |
                                                           PointFlagMasks.IPOINT_FLAG_INITIAL_FORCE_EVENT_EN |
                                                           PointFlagMasks.IPOINT_FLAG_POINT_ENABLED;

        /// <summary>
        /// Defaults for a record built locally rather than read from a message. The Message
        /// overload below applies none of them, so any field the base constructor does not fill
        /// keeps zero or false.
        /// </summary>
        public AccessServiceRecord()
        {
            PointType = PointType.AccessService;
            Flags = IPOINT_FLAGS_ACCESS;
            Tick = 4;
            SmartRelockMode = SmartRelockMode.OnDoorOpen;
            AntiPassbackMode = AntiPassbackMode.Disabled;
            RecordLength = 66;
        }

        public AccessServiceRecord(Message source)
            : base(source)
        {
        }

        public ushort ConditionPublisher
        {
            get;
            set;
        }

        public ushort DoorOpenTooLongSubscriber
        {
            get;
            set;
        }

        public ushort DoorStatusPublisher
        {
            get;
            set;
        }

        public byte FirstInDelay
        {
            get;
            set;
        }

        public bool FirstInEnabled
        {
            get;
            set;
        }

        public ushort InputPublisher
        {
            get;
            set;
        }

        public ushort LockStatusPublisher
        {
            get;
            set;
        }

        public ushort OutputSubscriber
        {
            get;
            set;
        }

        public byte PrivilegeSlot
        {
            get;
            set;
        }

        public ushort ResetPublisher
        {
            get;
            set;
        }

        public SmartRelockMode SmartRelockMode
        {
            get;
            set;
        }

        public ushort SmartRelockPublisher
        {
            get;
            set;
        }

        public ushort StatusSubscriber
        {
            get;
            set;
        }

        public ushort TriggerPublisher
        {
            get;
            set;
        }

        public ushort WarningSubscriber
        {
            get;
            set;
        }

        public ushort AntiPassbackDelay
        {
            get;
            set;
        }

        public byte AntiPassbackZoneIN
        {
            get;
            set;
        }

        public byte AntiPassbackZoneOUT
        {
            get;
            set;
        }

        public byte AntiPassbackForgive
        {
            get;
            set;
        }

        public AntiPassbackMode AntiPassbackMode
        {
            get;
            set;
        }

        /// <summary>
        /// Four schedule bytes, read and written in index order right after the anti-passback
        /// zones. The array reference is readonly, so callers change its entries, never the array
        /// itself.
        /// </summary>
        public readonly byte[] Schedules = new byte[4];

        /// <summary>
        /// Returns the index just past the last consumed character, so the caller knows where this
        /// record's data ends.
        /// </summary>
        protected override int ParseData(string unparsedData)
        {
            int index = base.ParseData(unparsedData);
            StatusSubscriber = DataParser.ParseUInt16(unparsedData, ref index);
            InputPublisher = DataParser.ParseUInt16(unparsedData, ref index);
            OutputSubscriber = DataParser.ParseUInt16(unparsedData, ref index);
            WarningSubscriber = DataParser.ParseUInt16(unparsedData, ref index);
            TriggerPublisher = DataParser.ParseUInt16(unparsedData, ref index);
            ConditionPublisher = DataParser.ParseUInt16(unparsedData, ref index);
            ResetPublisher = DataParser.ParseUInt16(unparsedData, ref index);
            DoorStatusPublisher = DataParser.ParseUInt16(unparsedData, ref index);
            LockStatusPublisher = DataParser.ParseUInt16(unparsedData, ref index);
            SmartRelockPublisher = DataParser.ParseUInt16(unparsedData, ref index);
            // The 16-bit value is cast straight to the enum, so a value outside its defined
            // members is kept as it is rather than rejected.
            SmartRelockMode = (SmartRelockMode)DataParser.ParseUInt16(unparsedData, ref index);
            // Only bit 0 counts: a raw value of 0x0003 still gives true, and FormatData writes
            // back exactly 1 or 0.
            FirstInEnabled = (DataParser.ParseUInt16(unparsedData, ref index) & 0x01) != 0;
            DoorOpenTooLongSubscriber = DataParser.ParseUInt16(unparsedData, ref index);
            // Three 16-bit slots with no property. They are read only to advance the index, and
            // FormatData writes zeros in their place.
            DataParser.ParseUInt16(unparsedData, ref index);
            DataParser.ParseUInt16(unparsedData, ref index);
            DataParser.ParseUInt16(unparsedData, ref index);
            this.AntiPassbackDelay = DataParser.ParseUInt16(unparsedData, ref index);
            // From here on, the anti-passback mode, forgive, zones, schedules, privilege slot and
            // first-in delay are single bytes, unlike the 16-bit fields above.
            this.AntiPassbackMode = (AntiPassbackMode)DataParser.ParseByte(unparsedData, ref index);
            this.AntiPassbackForgive = DataParser.ParseByte(unparsedData, ref index);
            this.AntiPassbackZoneIN = DataParser.ParseByte(unparsedData, ref index);
            this.AntiPassbackZoneOUT = DataParser.ParseByte(unparsedData, ref index);
            for (int i = 0; i < Schedules.Length; i++)
            {
                Schedules[i] = DataParser.ParseByte(unparsedData, ref index);
            }
            PrivilegeSlot = DataParser.ParseByte(unparsedData, ref index);
            FirstInDelay = DataParser.ParseByte(unparsedData, ref index);
            return index;
        }

        protected override string FormatData()
        {
            // 100 is only an initial capacity; the builder grows if the output is longer.
            StringBuilder sb = new StringBuilder(100);
            sb.Append(base.FormatData());
            sb.Append(DataFormatter.FormatUInt16(StatusSubscriber, true));
            sb.Append(DataFormatter.FormatUInt16(InputPublisher, true));
            sb.Append(DataFormatter.FormatUInt16(OutputSubscriber, true));
            sb.Append(DataFormatter.FormatUInt16(WarningSubscriber, true));
            sb.Append(DataFormatter.FormatUInt16(TriggerPublisher, true));
            sb.Append(DataFormatter.FormatUInt16(ConditionPublisher, true));
            sb.Append(DataFormatter.FormatUInt16(ResetPublisher, true));
            sb.Append(DataFormatter.FormatUInt16(DoorStatusPublisher, true));
            sb.Append(DataFormatter.FormatUInt16(LockStatusPublisher, true));
            sb.Append(DataFormatter.FormatUInt16(SmartRelockPublisher, true));
            sb.Append(DataFormatter.FormatUInt16((ushort)SmartRelockMode, true));
            // The bool goes out as a full 16-bit word holding 1 or 0, which keeps the slot width
            // that ParseData expects.
            sb.Append(DataFormatter.FormatUInt16(FirstInEnabled ? (ushort)0x01 : (ushort)0x00, true));
            sb.Append(DataFormatter.FormatUInt16(DoorOpenTooLongSubscriber, true));
            // Zero placeholders for the three slots that ParseData skips.
            sb.Append(DataFormatter.FormatUInt16(0, true));
            sb.Append(DataFormatter.FormatUInt16(0, true));
            sb.Append(DataFormatter.FormatUInt16(0, true));
            sb.Append(DataFormatter.FormatUInt16(AntiPassbackDelay, true));
            sb.Append(DataFormatter.FormatByte((byte)this.AntiPassbackMode));
            sb.Append(DataFormatter.FormatByte(this.AntiPassbackForgive));
            sb.Append(DataFormatter.FormatByte(this.AntiPassbackZoneIN));
            sb.Append(DataFormatter.FormatByte(this.AntiPassbackZoneOUT));
            for (int i = 0; i < Schedules.Length; i++)
            {
                sb.Append(DataFormatter.FormatByte(Schedules[i]));
            }
            sb.Append(DataFormatter.FormatByte(PrivilegeSlot));
            sb.Append(DataFormatter.FormatByte(FirstInDelay));

            return sb.ToString();
        }
    }
}
