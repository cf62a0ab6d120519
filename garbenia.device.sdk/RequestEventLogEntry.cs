/*
 * Builds the request for one event log entry by record ID. The reply is built as an
 * EventNotification from the received message.
 */
namespace garbenia.device.sdk {
    public class RequestEventLogEntry : RequestMessage {
        /// <summary>
        /// Named record IDs at the top of the ushort range, for use as RecordID.
        /// </summary>
        public const ushort NEWEST_EVENT_RECORD_ID = 0xFFFF;
		public const ushort OLDEST_EVENT_RECORD_ID = 0xFFFE;

        private const string COMMAND = "EVR";

		public static string CommandWord { get { return COMMAND; } }

        public static string ResponseWord { get { return EventNotification.CommandWord; } }

        public override string Command {
			get { return CommandWord; }
		}

		public override string ExpectedResponse {
			get { return ResponseWord; }
		}

        public override Message CreateResponseType(Message source){
            return new EventNotification(source);
        }

        public ushort RecordID {
			get;
			set;
		}

		protected override string FormatData() {
			return DataFormatter.FormatUInt16(RecordID, false);
		}

        protected override int ParseData(string unparsedString) {
			// The 16-bit record ID is the whole payload, so parsing starts at 0 and mirrors
			// FormatData.
			int start = 0;

			RecordID = DataParser.ParseUInt16(unparsedString, ref start, false);
			
			return start;
		}
    }
}
