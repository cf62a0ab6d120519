/*
 * Request with the command "SIZ" whose only data is one table ID byte, answered by a
 * TableSizeResponse. FormatData and ParseData handle that byte the same way in both directions.
 */
namespace garbenia.device.sdk
{
    public class TableSizeRequest : RequestMessage
    {
        private const string COMMAND = "SIZ";

        public static string CommandWord { get { return COMMAND; } }

        public static string ResponseWord { get { return TableSizeResponse.CommandWord; } }

        public TableIndex TableID { get; set; }

        public override string Command { get { return CommandWord; } }

        public override string ExpectedResponse { get { return ResponseWord; } }

        public override Message CreateResponseType(Message source)
        {
            return new TableSizeResponse(source);
        }

        protected override string FormatData()
        {
            return DataFormatter.FormatByte((byte)TableID);
        }

        protected override int ParseData(string unparsedString)
        {
            int offset = 0;

            // Consumes two hex characters, so the returned offset is 2; the cast does not check
            // that the byte names a defined table.
            TableID = (TableIndex)DataParser.ParseByte(unparsedString, ref offset);

            return offset;
        }


    }
}
