/*
 * Carries the "CCM" message that reports the outcome for one to three cardholders. ParseData reads
 * a count byte and then, for each card, a site code, a card code and a success byte; FormatData
 * writes the same layout in the same order. The three parallel arrays are sized for the maximum of
 * three and share one index, and only the first CardCount entries are read or written.
 */
namespace garbenia.device.sdk {
    using System;
    using System.Text;

    public class ConfirmCardholderMultipleChange : Message {
        private const string COMMAND = "CCM";

        /// <summary>
        /// Backing field for CardCount. It is only assigned through the range-checked setter.
        /// </summary>
        private byte cardCount;

        public ConfirmCardholderMultipleChange() {
            // Starts at one, the smallest count the setter accepts, so a new message formats one
            // entry.
            CardCount = 1;
        }

        public ConfirmCardholderMultipleChange(Message source)
            : base(source) {
        }

        public byte CardCount {
            get {
                return cardCount;
            }
            set {
                // Accepts 1 to 3 only, matching the three-slot arrays. A value of 0 or 4 throws
                // before the field changes.
                if (value > 3 || value == 0) {
                    throw new ArgumentOutOfRangeException();
                }

                cardCount = value;
            }
        }

        public readonly uint[] SiteCode = new uint[3];

        public readonly uint[] CardCode = new uint[3];

        [Obsolete("This command does not use a confirmation code")]
        public readonly byte[] ConfirmationCode = new byte[3];

        public readonly bool[] AddedSuccessfully = new bool[3];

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
            // Assigning through the property means a received count of 0 or above 3 throws here,
            // so the loop never indexes past the arrays.
            CardCount = DataParser.ParseByte(unparsedData, ref index);

            for (int i = 0; i < CardCount; i++) {
                SiteCode[i] = DataParser.ParseUInt32(unparsedData, ref index, false);
                CardCode[i] = DataParser.ParseUInt32(unparsedData, ref index, false);
                // Any nonzero byte counts as success.
                AddedSuccessfully[i] = (DataParser.ParseByte(unparsedData, ref index) != 0);
            }

            return index;
        }

        protected override string FormatData() {
            StringBuilder dataWord = new StringBuilder();

            dataWord.Append(DataFormatter.FormatByte(CardCount));

            for (int i = 0; i < CardCount; i++) {
                dataWord.Append(DataFormatter.FormatUInt32(SiteCode[i], false));
                dataWord.Append(DataFormatter.FormatUInt32(CardCode[i], false));
                // The flag goes out as exactly 1 or 0, which ParseData reads back as true or
                // false.
                dataWord.Append(DataFormatter.FormatByte((byte)(AddedSuccessfully[i] ? 1 : 0)));
            }

            return dataWord.ToString();
        }
    }
}
