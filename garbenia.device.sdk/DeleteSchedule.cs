/*
 * Builds the "DLS" request that deletes a schedule, answered by ConfirmScheduleChange. Its data is
 * three bytes: the confirmation code, the schedule ID and the range ID.
 */
namespace garbenia.device.sdk {
    using System;
    using System.Text;

    public class DeleteSchedule : RequestMessage {
        private const string COMMAND = "DLS";

        public DeleteSchedule() {
            Random rn = new Random();
            // Picks a confirmation code from 1 to 254; Next excludes its upper bound, so 255 is
            // never chosen, and neither is 0.
            ConfirmationCode = (byte)rn.Next(1, 255);
        }

        public DeleteSchedule(Message source)
            : base(source) {
        }

        public byte ConfirmationCode { get; set; }

        public byte RangeID { get; set; }

        public byte ScheduleID { get; set; }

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

        public static string CommandWord {
            get {
                return COMMAND;
            }
        }

        public static string ResponseWord {
            get {
                return ConfirmScheduleChange.CommandWord;
            }
        }

        public override Message CreateResponseType(Message source) {
            return new ConfirmScheduleChange(source);
        }

        protected override string FormatData() {
            StringBuilder dataWord = new StringBuilder();
            dataWord.Append(DataFormatter.FormatByte(ConfirmationCode));
            // Schedule ID is written before range ID, the reverse of the property declaration
            // order. ParseData reads them in this same order, and changing only one side would
            // swap the two values.
            dataWord.Append(DataFormatter.FormatByte(ScheduleID));
            dataWord.Append(DataFormatter.FormatByte(RangeID));

            return dataWord.ToString();
        }

        protected override int ParseData(string unparsedString) {
            int index = 0;

            ConfirmationCode = DataParser.ParseByte(unparsedString, ref index);
            ScheduleID = DataParser.ParseByte(unparsedString, ref index);
            RangeID = DataParser.ParseByte(unparsedString, ref index);

            return index;
        }
    }
}
