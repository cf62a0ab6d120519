/*
 * Builds the "SETEVTPTRS" request, which carries a 16-bit head pointer and tail pointer and
 * expects an OKResponse in reply. FormatData writes the two pointers in that order with the false
 * flag, and ParseData reads them the same way.
 */
namespace garbenia.device.sdk {
    using System.Text;

    public class SetEventPointers : RequestMessage {
        private const string COMMAND = "SETEVTPTRS";

        public SetEventPointers() {
        }

        public SetEventPointers(Message source)
            : base(source) {
        }

        public ushort HeadPointer { get; set; }

        public ushort TailPointer { get; set; }

        protected override string FormatData() {
            StringBuilder dataWord = new StringBuilder();
            dataWord.Append(DataFormatter.FormatUInt16(this.HeadPointer, false));
            dataWord.Append(DataFormatter.FormatUInt16(this.TailPointer, false));

            return dataWord.ToString();
        }

        protected override int ParseData(string unparsedString) {
            int index = 0;

            this.HeadPointer = DataParser.ParseUInt16(unparsedString, ref index, false);
            this.TailPointer = DataParser.ParseUInt16(unparsedString, ref index, false);

            return index;
        }

        public override Message CreateResponseType(Message source) {
            // The source message is not passed on, so the returned OKResponse is newly built with
            // default contents.
            return new OKResponse();
        }

        public static string CommandWord {
            get {
                return COMMAND;
            }
        }

        public static string ResponseWord {
            get {
                return OKResponse.CommandWord;
            }
        }

        public override string Command {
            get {
                return CommandWord;
            }
        }

        public override string ExpectedResponse {
            get {
                return ResponseWord;
            }
        }
    }
}
