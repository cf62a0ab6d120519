/*
 * Update message for the device driver point, carrying thirteen 16-bit point numbers (card
 * readers, tamper, inputs, outputs, relay, buzzers and LED control) after the base point fields.
 * It can be built with defaults, from a received message, or from an existing DeviceDriverRecord.
 * ParseData and FormatData share one field order, which differs from both the property order and
 * the copy constructor's order; the wire order is the one used in those two methods.
 */
using System;
using System.Text;

namespace garbenia.device.sdk
{
    public class UpdateDeviceDriver : UpdatePointRecord
    {
        /// <summary>
        /// New driver points are enabled, with only the initial-tick flag set besides.
        /// </summary>
        private const PointFlagMasks IPOINT_FLAG_IDC_DRIVER = PointFlagMasks.IPOINT_FLAG_INITIAL_TICK_EN |
                                                              PointFlagMasks.IPOINT_FLAG_POINT_ENABLED;

        /// <summary>
        /// Defaults for a new driver point: record ID 1, tick 1 and record length 66.
        /// </summary>
        public UpdateDeviceDriver()
        {
            this.Flags = IPOINT_FLAG_IDC_DRIVER;
            this.PointType = PointType.DeviceDriver;
            this.RecordLength = 66;
            this.RecordID = 1;
            this.Tick = 1;
        }

        public UpdateDeviceDriver(Message source)
            : base(source)
        {
        }

        /// <summary>
        /// Copies all thirteen driver-specific values from record and leaves the fields common to
        /// point records to the base constructor. Record must not be null, since its members are
        /// read here.
        /// </summary>
        public UpdateDeviceDriver(DeviceDriverRecord record)
            : base(record)
        {
            Tamper = record.Tamper;
            CardReaderIN = record.CardReaderIN;
            Input1 = record.Input1;
            Input2 = record.Input2;
            Input3 = record.Input3;
            Input4 = record.Input4;
            CardReaderOUT = record.CardReaderOUT;
            Output1 = record.Output1;
            Output2 = record.Output2;
            Relay = record.Relay;
            InternalBuzzer = record.InternalBuzzer;
            LEDControl = record.LEDControl;
            ExternalBuzzer = record.ExternalBuzzer;
        }

        public ushort CardReaderIN
        {
            get;
            set;
        }

        public ushort CardReaderOUT
        {
            get;
            set;
        }

        public ushort Input1
        {
            get;
            set;
        }

        public ushort Input2
        {
            get;
            set;
        }

        public ushort Input3
        {
            get;
            set;
        }

        public ushort Input4
        {
            get;
            set;
        }

        public ushort Output1
        {
            get;
            set;
        }

        public ushort Output2
        {
            get;
            set;
        }

        public ushort Relay
        {
            get;
            set;
        }

        public ushort InternalBuzzer
        {
            get;
            set;
        }

        public ushort LEDControl
        {
            get;
            set;
        }

        public ushort ExternalBuzzer
        {
            get;
            set;
        }

        public ushort Tamper
        {
            get;
            set;
        }

        protected override int ParseData(string unparsedData)
        {
            int index = base.ParseData(unparsedData);
            // CardReaderIN and Tamper come first in the layout. Moving any line here without the
            // matching line in FormatData shifts every following value by one 16-bit slot.
            this.CardReaderIN = DataParser.ParseUInt16(unparsedData, ref index);
            this.Tamper = DataParser.ParseUInt16(unparsedData, ref index);
            this.Input1 = DataParser.ParseUInt16(unparsedData, ref index);
            this.Input2 = DataParser.ParseUInt16(unparsedData, ref index);
            this.Input3 = DataParser.ParseUInt16(unparsedData, ref index);
            this.Input4 = DataParser.ParseUInt16(unparsedData, ref index);
            this.CardReaderOUT = DataParser.ParseUInt16(unparsedData, ref index);
            this.Output1 = DataParser.ParseUInt16(unparsedData, ref index);
            this.Output2 = DataParser.ParseUInt16(unparsedData, ref index);
            this.Relay = DataParser.ParseUInt16(unparsedData, ref index);
            this.InternalBuzzer = DataParser.ParseUInt16(unparsedData, ref index);
            this.LEDControl = DataParser.ParseUInt16(unparsedData, ref index);
            this.ExternalBuzzer = DataParser.ParseUInt16(unparsedData, ref index);

            return index;
        }

        protected override string FormatData()
        {
            StringBuilder sb = new StringBuilder();
            
            sb.Append(base.FormatData());
            // Writes the same thirteen fields in ParseData's order, each through FormatUInt16 with
            // the same true argument used by the other point records here.
            sb.Append(DataFormatter.FormatUInt16(CardReaderIN, true));
            sb.Append(DataFormatter.FormatUInt16(Tamper, true));
            sb.Append(DataFormatter.FormatUInt16(Input1, true));
            sb.Append(DataFormatter.FormatUInt16(Input2, true));
            sb.Append(DataFormatter.FormatUInt16(Input3, true));
            sb.Append(DataFormatter.FormatUInt16(Input4, true));
            sb.Append(DataFormatter.FormatUInt16(CardReaderOUT, true));
            sb.Append(DataFormatter.FormatUInt16(Output1, true));
            sb.Append(DataFormatter.FormatUInt16(Output2, true));
            sb.Append(DataFormatter.FormatUInt16(Relay, true));
            sb.Append(DataFormatter.FormatUInt16(InternalBuzzer, true));
            sb.Append(DataFormatter.FormatUInt16(LEDControl, true));
            sb.Append(DataFormatter.FormatUInt16(ExternalBuzzer, true));

            return sb.ToString();
        }
    }
}
