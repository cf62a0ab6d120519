/*
 * Point record for the device driver point, extending the base point record with thirteen 16-bit
 * values. ParseData continues from the offset where the base parse stopped, and FormatData appends
 * after the base text, so the base fields always come first. Both methods use the same sequence,
 * which differs from the property declaration order: CardReaderOUT comes after Input4, not after
 * CardReaderIN.
 */
using System;
using System.Linq;
using System.Text;

namespace garbenia.device.sdk
{
    public class DeviceDriverRecord : PointRecord
    {
        /// <summary>
        /// These two masks combine to 0x0100 | 0x8000 = 0x8100.
        /// </summary>
        const PointFlagMasks IPOINT_FLAG_IDC_DRIVER = PointFlagMasks.IPOINT_FLAG_INITIAL_TICK_EN | PointFlagMasks.IPOINT_FLAG_POINT_ENABLED;

        public DeviceDriverRecord()
        {
            Flags = IPOINT_FLAG_IDC_DRIVER;
            PointType = PointType.DeviceDriver;
            RecordLength = 66;
            // A new record defaults to ID 1; the Message constructor instead leaves every value to
            // the base constructor.
            RecordID = 1;
        }

        public DeviceDriverRecord(Message source): base(source) { }

        public UInt16 CardReaderIN { get; set; }

        public UInt16 CardReaderOUT { get; set; }

        public UInt16 Tamper { get; set; }

        public UInt16 Input1 { get; set; }

        public UInt16 Input2 { get; set; }

        public UInt16 Input3 { get; set; }

        public UInt16 Input4 { get; set; }

        public UInt16 Output1 { get; set; }

        public UInt16 Output2 { get; set; }

        public UInt16 Relay { get; set; }

        public UInt16 InternalBuzzer { get; set; }

        public UInt16 LEDControl { get; set; }

        public UInt16 ExternalBuzzer { get; set; }
    
        /// <summary>
        /// Each field takes four hex characters, read low byte first, so the 13 fields consume 52
        /// characters past the base offset. The returned offset marks where any further reading
        /// would continue.
        /// </summary>
        protected override int ParseData(string unparsedData)
        {
            int offset = base.ParseData(unparsedData);
            
            // Tamper is read second, right after CardReaderIN; moving any line here shifts every
            // later field.
            CardReaderIN = DataParser.ParseUInt16(unparsedData, ref offset, true);
            Tamper = DataParser.ParseUInt16(unparsedData, ref offset, true);
            Input1 = DataParser.ParseUInt16(unparsedData, ref offset, true);
            Input2 = DataParser.ParseUInt16(unparsedData, ref offset, true);
            Input3 = DataParser.ParseUInt16(unparsedData, ref offset, true);
            Input4 = DataParser.ParseUInt16(unparsedData, ref offset, true);
            CardReaderOUT = DataParser.ParseUInt16(unparsedData, ref offset, true);
            Output1 = DataParser.ParseUInt16(unparsedData, ref offset, true);
            Output2 = DataParser.ParseUInt16(unparsedData, ref offset, true);
            Relay = DataParser.ParseUInt16(unparsedData, ref offset, true);
            InternalBuzzer = DataParser.ParseUInt16(unparsedData, ref offset, true);
            LEDControl = DataParser.ParseUInt16(unparsedData, ref offset, true);
            ExternalBuzzer = DataParser.ParseUInt16(unparsedData, ref offset, true);
            

            return offset;
        }

        /// <summary>
        /// The field order here must stay identical to ParseData, so that a formatted record parses
        /// back into the same properties.
        /// </summary>
        protected override string FormatData()
        {
            StringBuilder sb = new StringBuilder();
            
            sb.Append(base.FormatData());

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
