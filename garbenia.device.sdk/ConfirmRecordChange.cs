/*
 * Represents the CNF message, whose data holds a confirmation code, a table ID and a record ID as
 * hex text. ParseData and FormatData handle the same three fields in the same order, so a change
 * to one must be mirrored in the other.
 */
using System;
using System.Linq;
using System.Text;

namespace garbenia.device.sdk
{
    public class ConfirmRecordChange : Message
    {
        private const string COMMAND = "CNF";

        public ConfirmRecordChange() { }

        public ConfirmRecordChange(Message source) : base(source) { }

        /// <summary>
        /// Returns the number of characters consumed, which is 8 for the three fields (2 + 2 + 4).
        /// </summary>
        protected override int ParseData(string unparsedData)
        {
            int offset = 0;

            ConfirmationCode = DataParser.ParseByte(unparsedData, ref offset);
            TableID = (TableIndex)DataParser.ParseByte(unparsedData, ref offset);
            // Not byte-reversed: the four hex digits are read high byte first, so "0102" parses as
            // 258.
            RecordID = DataParser.ParseUInt16(unparsedData, ref offset, false);

            return offset;
        }

        protected override string FormatData()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(DataFormatter.FormatByte(ConfirmationCode));
            sb.Append(DataFormatter.FormatByte((byte)TableID));
            sb.Append(DataFormatter.FormatUInt16(RecordID, false));

            return sb.ToString();
        }

        public Byte ConfirmationCode { get; set; }

        public TableIndex TableID { get; set; }

        public UInt16 RecordID { get; set; }

        public static string CommandWord { get { return COMMAND; } }


        public override string Command
        {
            get { return COMMAND; }
        }
    }
}
