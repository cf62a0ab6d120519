/*
 * Carries the "CSG" message, whose data is a single 16-bit database signature. ParseData reads it
 * from the start of the data and returns how many characters it used, and FormatData writes it
 * back with the same false flag, so the two stay symmetric.
 */
namespace garbenia.device.sdk {
    public class ConfirmDatabaseSignature : Message {
        private const string COMMAND = "CSG";

        public ConfirmDatabaseSignature() {
        }

        public ConfirmDatabaseSignature(Message source)
            : base(source) {
        }

        public ushort DatabaseSignature { get; set; }

        public static string CommandWord {
            get {
                return COMMAND;
            }
        }

        public override string Command {
            get {
                return COMMAND;
            }
        }

        protected override int ParseData(string unparsedData) {
            int index = 0;
            this.DatabaseSignature = DataParser.ParseUInt16(unparsedData, ref index, false);

            return index;
        }

        protected override string FormatData() {
            return DataFormatter.FormatUInt16(this.DatabaseSignature, false);
        }
    }
}
