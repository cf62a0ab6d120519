/*
 * Time range table record. After the base record fields come a status byte and a day mask byte,
 * then the range ID, next range index, start time and end time as 16-bit fields, read and written
 * in that order. The parameterless constructor sets no table ID or record length.
 */
using System.Text;

namespace garbenia.device.sdk
{
    public class RangeRecord : RecordResponse
    {
        public RangeRecord()
            : base()
        {
        }

        public RangeRecord(Message source)
            : base(source)
        {
        }

        public RecordStatus RecordStatus
        {
            get;
            set;
        }

        public byte DayMask
        {
            get;
            set;
        }

        public ushort EndTime
        {
            get;
            set;
        }

        public ushort NextRangeIndex
        {
            get;
            set;
        }

        public byte RangeID
        {
            get;
            set;
        }

        public ushort StartTime
        {
            get;
            set;
        }

        protected override int ParseData(string unparsedData)
        {
            int index = base.ParseData(unparsedData);
            this.RecordStatus = (RecordStatus)DataParser.ParseByte(unparsedData, ref index);
            this.DayMask = DataParser.ParseByte(unparsedData, ref index);
            // RangeID is a byte carried in a 16-bit field. The cast keeps only the low byte, so
            // 0x0105 becomes 5, and FormatData widens it back to 16 bits.
            this.RangeID = (byte)DataParser.ParseUInt16(unparsedData, ref index);
            this.NextRangeIndex = DataParser.ParseUInt16(unparsedData, ref index);
            this.StartTime = DataParser.ParseUInt16(unparsedData, ref index);
            this.EndTime = DataParser.ParseUInt16(unparsedData, ref index);

            return index;
        }

        protected override string FormatData()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(base.FormatData());
            sb.Append(DataFormatter.FormatByte((byte)this.RecordStatus));
            sb.Append(DataFormatter.FormatByte(this.DayMask));
            // Unlike the other records here, these calls pass no second argument, and the matching
            // ParseUInt16 calls pass none either, so both sides use the same overloads.
            sb.Append(DataFormatter.FormatUInt16(this.RangeID));
            sb.Append(DataFormatter.FormatUInt16(this.NextRangeIndex));
            sb.Append(DataFormatter.FormatUInt16(this.StartTime));
            sb.Append(DataFormatter.FormatUInt16(this.EndTime));

            return sb.ToString();
        }
    }
}
