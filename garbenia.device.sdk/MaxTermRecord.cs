/*
 * Extends PointRecord with 24 terms. Each is a 15-bit value paired with an invert flag, carried as
 * one 16-bit word whose top bit is the flag. ParseData splits each word into Terms and InvertTerms
 * after the base fields, and FormatData joins them again in the same order.
 */
namespace garbenia.device.sdk {
    using System.Text;

    public class MaxTermRecord : PointRecord {
        private const int RECORD_LENGTH = 66;

        private const int TERM_COUNT = 24;

        private const PointFlagMasks IPOINT_FLAG_MAXTERM = PointFlagMasks.IPOINT_FLAG_INITIAL_POLL_EVENT_EN |
            PointFlagMasks.IPOINT_FLAG_INITIAL_FORCE_EVENT_EN | PointFlagMasks.IPOINT_FLAG_POINT_ENABLED |
            PointFlagMasks.IPOINT_FLAG_INITIAL_POINT_FORCE_EVENT;

        private const ushort INVERT_FLAG = 0x8000;

        private const ushort TERM_MASK = 0x7FFF;

        public MaxTermRecord() {
            Flags = IPOINT_FLAG_MAXTERM;
            PointType = PointType.MaxTerm;
            RecordLength = RECORD_LENGTH;
            
        }

        public MaxTermRecord(Message source)
            : base(source) {
        }

        public readonly bool[] InvertTerms = new bool[TERM_COUNT];

        public readonly ushort[] Terms = new ushort[TERM_COUNT];

        protected override int ParseData(string unparsedData) {
            int position = base.ParseData(unparsedData);

            for (int i = 0; i < TERM_COUNT; i++) {
                Terms[i] = DataParser.ParseUInt16(unparsedData, ref position);
                // The flag is taken before masking. For example, 0x8005 gives InvertTerms true and
                // Terms 5, and 0x0005 gives false and 5.
                InvertTerms[i] = ((Terms[i] & INVERT_FLAG) != 0);
                Terms[i] = (ushort)(Terms[i] & TERM_MASK);
            }

            return position;
        }

        protected override string FormatData() {
            StringBuilder dataWord = new StringBuilder(200);

            dataWord.Append(base.FormatData());

            for (int i = 0; i < TERM_COUNT; i++) {
                ushort term = Terms[i];

                if (InvertTerms[i]) {
                    // ORs in the top bit, so Terms 5 with its invert flag set is written as
                    // 0x8005, the word ParseData splits back.
                    term |= INVERT_FLAG;
                }

                dataWord.Append(DataFormatter.FormatUInt16(term, true));
            }

            return dataWord.ToString();
        }
    }
}
