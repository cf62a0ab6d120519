/*
 * Message for the TSZ reply, whose data is only the table size as four hex characters, high byte
 * first: 0123 gives 0x123, 291.
 */
namespace garbenia.device.sdk
{
    public class TableSizeResponse : Message
    {
        private const string COMMAND = "TSZ";

        public TableSizeResponse() { }

        public TableSizeResponse(Message source) : base(source) { }

        public static string CommandWord { get { return COMMAND; } }

        public override string Command { get { return CommandWord; } }

        public ushort TableSize { get; set; }

        protected override string FormatData()
        {
            return DataFormatter.FormatUInt16(TableSize, false);
        }

        protected override int ParseData(string unparsedString)
        {
            // Starts at 0 with no base fields, unlike the record types.
            int offset = 0;

            TableSize = DataParser.ParseUInt16(unparsedString, ref offset, false);

            return offset;
        }
    }
}
