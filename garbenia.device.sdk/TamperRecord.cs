/*
 * Extends a point record with a tamper input's settings: four 16-bit values, an 8-bit prescalar
 * and a pad byte, ten bytes after the point fields. ParseData and FormatData use the same order
 * and call the 16-bit helpers without the byte-order flag that the other records pass.
 */
using System.Text;

namespace garbenia.device.sdk
{
    public class TamperRecord : PointRecord
    {
        public TamperRecord()
            : base()
        {
        }

        public TamperRecord(Message source)
            : base(source)
        {
        }

        public ushort SubscriberPointID
        {
            get;
            set;
        }

        public ushort ResponseTime
        {
            get;
            set;
        }

        public ushort HoldTime
        {
            get;
            set;
        }

        public ushort InactivityReportDelay
        {
            get;
            set;
        }

        public byte InactivityReportPrescalar
        {
            get;
            set;
        }

        protected override int ParseData(string unparsedData)
        {
            int index = base.ParseData(unparsedData);
            // In the tests, 258 arrives as 0201 and reads back as 258, so the default here also
            // takes the low byte first.
            this.SubscriberPointID = DataParser.ParseUInt16(unparsedData, ref index);
            this.ResponseTime = DataParser.ParseUInt16(unparsedData, ref index);
            this.HoldTime = DataParser.ParseUInt16(unparsedData, ref index);
            this.InactivityReportDelay = DataParser.ParseUInt16(unparsedData, ref index);
            this.InactivityReportPrescalar = DataParser.ParseByte(unparsedData, ref index);
            // Trailing pad byte, skipped on read and written as 0.
            DataParser.ParseByte(unparsedData, ref index);

            return index;
        }

        protected override string FormatData()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(base.FormatData());
            sb.Append(DataFormatter.FormatUInt16(this.SubscriberPointID));
            sb.Append(DataFormatter.FormatUInt16(this.ResponseTime));
            sb.Append(DataFormatter.FormatUInt16(this.HoldTime));
            sb.Append(DataFormatter.FormatUInt16(this.InactivityReportDelay));
            sb.Append(DataFormatter.FormatByte(this.InactivityReportPrescalar));
            sb.Append(DataFormatter.FormatByte(0));

            return sb.ToString();
        }
    }
}
