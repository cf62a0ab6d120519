/*
 * Builds the request that asks the device to clear one table, identified by a single TableIndex
 * byte, and expects an OKResponse in reply.
 */
namespace garbenia.device.sdk {
    public class ClearTable : RequestMessage {
        private const string COMMAND = "CLR";

        public ClearTable() { }
        public ClearTable(Message source) : base(source) { }

        public TableIndex TableID {
            get;
            set;
        }

        public static string CommandWord { get { return COMMAND; } }

        public static string ResponseWord { get { return OKResponse.CommandWord; } }

        public override string Command {
			get { return CommandWord; }
		}

		public override string ExpectedResponse {
			get { return ResponseWord; }
		}

        /// <summary>
        /// The source message is not used, and the reply is created empty.
        /// </summary>
        public override Message CreateResponseType(Message source){
            return new OKResponse();
        }
        protected override string FormatData() {
            return DataFormatter.FormatByte((byte)TableID);
        }

        protected override int ParseData(string unparsedString) {
            // Starts at 0 without calling the base parser because the table ID byte is the whole
            // payload, mirroring FormatData.
            int start = 0;

            TableID = (TableIndex)DataParser.ParseByte(unparsedString, ref start);
            return start;
        }
    }
}
