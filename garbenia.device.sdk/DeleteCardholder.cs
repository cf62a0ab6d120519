/*
 * Builds the "DLC" request that removes a cardholder identified by site code and card code. The
 * device answers with a ConfirmCardholderChange, which CreateResponseType constructs from the
 * received message. The data is a confirmation byte followed by the two codes, and FormatData and
 * ParseData use the same order and the same false flag for both 32-bit values.
 */
namespace garbenia.device.sdk {
    using System;
    using System.Text;

    public class DeleteCardholder : RequestMessage {
        private const string COMMAND = "DLC";

        public DeleteCardholder() {
            Random rn = new Random();
            // Random.Next excludes its upper bound, so the confirmation code is 1 to 254 and never
            // 0.
            ConfirmationCode = (byte)rn.Next(1, 255);
            SiteCode = 0;
            CardCode = 0;
        }

        public DeleteCardholder(Message source)
            : base(source) {
        }

        /// <summary>
        /// Takes only the site and card codes from the record; no other record field is sent.
        /// </summary>
        public DeleteCardholder(CardholderRecord record) {
            Random rn = new Random();
            ConfirmationCode = (byte)rn.Next(1, 255);
            SiteCode = record.SiteCode;
            CardCode = record.CardCode;
        }

        public byte ConfirmationCode { get; set; }

        public uint SiteCode { get; set; }

        public uint CardCode { get; set; }

        public static string CommandWord {
            get {
                return COMMAND;
            }
        }

        public static string ResponseWord {
            get {
                return ConfirmCardholderChange.CommandWord;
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

        public override Message CreateResponseType(Message source) {
            return new ConfirmCardholderChange(source);
        }

        protected override string FormatData() {
            StringBuilder dataWord = new StringBuilder();
            dataWord.Append(DataFormatter.FormatByte(ConfirmationCode));
            dataWord.Append(DataFormatter.FormatUInt32(SiteCode, false));
            dataWord.Append(DataFormatter.FormatUInt32(CardCode, false));

            return dataWord.ToString();
        }

        /// <summary>
        /// Returns the index after the last field, so a caller can tell how much of the text this
        /// message consumed.
        /// </summary>
        protected override int ParseData(string unparsedString) {
            int index = 0;

            ConfirmationCode = DataParser.ParseByte(unparsedString, ref index);
            SiteCode = DataParser.ParseUInt32(unparsedString, ref index, false);
            CardCode = DataParser.ParseUInt32(unparsedString, ref index, false);

            return index;
        }
    }
}
