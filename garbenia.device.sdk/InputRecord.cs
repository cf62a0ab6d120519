/*
 * Extends PointRecord with an input point's settings. These are a subscriber reference, a mode
 * word packing the normally-closed and supervised options, four thresholds, a number, timing
 * values, an inactivity report scalar and a trailing byte. ParseData continues from where the base
 * parse stops, and FormatData appends after the base text in the same field order. The default
 * constructor gives a normally open, unsupervised input with short, 1K, 2K and open thresholds of
 * 16, 256, 512 and 896 and a response time of 5.
 */
namespace garbenia.device.sdk {
    using System;
    using System.Text;

    public class InputRecord : PointRecord {
        private const int RECORD_LENGTH = 66;

        private const PointFlagMasks IPOINT_FLAG_INPUT = PointFlagMasks.IPOINT_FLAG_INITIAL_FORCE_EVENT_EN
            | PointFlagMasks.IPOINT_FLAG_POINT_ENABLED | PointFlagMasks.IPOINT_FLAG_INITIAL_POINT_FORCE_EVENT;

        public InputRecord() {
            PointType = PointType.Input;
            RecordLength = RECORD_LENGTH;
            Flags = IPOINT_FLAG_INPUT;

            NormallyOpen = true;
            OneKThreshold = 256;
            OpenThreshold = 896;
            ResponseTime = 5;
            ShortThreshold = 16;
            Supervised = false;
            TwoKThreshold = 512;
        }

        public InputRecord(Message source)
            : base(source) {
        }

        public ushort HoldTime { get; set; }

        public ushort InactivityReportDelay { get; set; }

        public byte InactivityReportScalar { get; set; }

        public bool NormallyOpen { get; set; }

        public ushort Number { get; set; }

        public ushort OneKThreshold { get; set; }

        public ushort OpenThreshold { get; set; }

        public ushort ResponseTime { get; set; }

        public ushort ShortThreshold { get; set; }

        /// <summary>
        /// Set only by ParseData. The default constructor leaves it at 0, so a new record formats a
        /// zero subscriber.
        /// </summary>
        public ushort Subscriber { get; private set; }

        public bool Supervised { get; set; }

        public ushort TwoKThreshold { get; set; }

        protected override int ParseData(string unparsedData) {
            int position = base.ParseData(unparsedData);

            Subscriber = DataParser.ParseUInt16(unparsedData, ref position);

            // Both booleans come from this one 16-bit word; any other bits are dropped, and
            // FormatData writes them as zero.
            ModeFlags flags = (ModeFlags)DataParser.ParseUInt16(unparsedData, ref position);

            // A clear NormallyClosed bit means normally open. For example, 0x0002 gives
            // NormallyOpen true and Supervised true, while 0x0001 gives NormallyOpen false and
            // Supervised false.
            this.NormallyOpen = ((ushort)flags & (ushort)ModeFlags.NormallyClosed) == 0;
            this.Supervised = ((ushort)flags & (ushort)ModeFlags.Supervised) != 0;

            this.ShortThreshold = DataParser.ParseUInt16(unparsedData, ref position);
            this.OneKThreshold = DataParser.ParseUInt16(unparsedData, ref position);
            this.TwoKThreshold = DataParser.ParseUInt16(unparsedData, ref position);
            this.OpenThreshold = DataParser.ParseUInt16(unparsedData, ref position);
            this.Number = DataParser.ParseUInt16(unparsedData, ref position);
            this.ResponseTime = DataParser.ParseUInt16(unparsedData, ref position);
            this.HoldTime = DataParser.ParseUInt16(unparsedData, ref position);
            this.InactivityReportDelay = DataParser.ParseUInt16(unparsedData, ref position);
            this.InactivityReportScalar = DataParser.ParseByte(unparsedData, ref position);
            // A trailing byte is read and discarded so the returned position covers the whole
            // record; FormatData writes 0 in its place.
            DataParser.ParseByte(unparsedData, ref position);

            return position;
        }

        protected override string FormatData() {
            StringBuilder dataWord = new StringBuilder();

            dataWord.Append(base.FormatData());
            dataWord.Append(DataFormatter.FormatUInt16(Subscriber, true));

            // Rebuilds the mode word from the two booleans. For example, NormallyOpen false and
            // Supervised true gives 0x0003.
            ModeFlags flags = 0;
            flags |= (NormallyOpen ? 0 : ModeFlags.NormallyClosed);
            flags |= (Supervised ? ModeFlags.Supervised : 0);

            dataWord.Append(DataFormatter.FormatUInt16((ushort)flags, true));
            dataWord.Append(DataFormatter.FormatUInt16(ShortThreshold, true));
            dataWord.Append(DataFormatter.FormatUInt16(OneKThreshold, true));
            dataWord.Append(DataFormatter.FormatUInt16(TwoKThreshold, true));
            dataWord.Append(DataFormatter.FormatUInt16(OpenThreshold, true));
            dataWord.Append(DataFormatter.FormatUInt16(Number, true));
            dataWord.Append(DataFormatter.FormatUInt16(ResponseTime, true));
            dataWord.Append(DataFormatter.FormatUInt16(HoldTime, true));
            dataWord.Append(DataFormatter.FormatUInt16(InactivityReportDelay, true));
            dataWord.Append(DataFormatter.FormatByte(InactivityReportScalar));
            dataWord.Append(DataFormatter.FormatByte(0));

            return dataWord.ToString();
        }

        /// <summary>
        /// Bit values of the mode word. The enum is private because callers only see the two
        /// booleans.
        /// </summary>
        [Flags]
        private enum ModeFlags : ushort {
            NormallyClosed = 0x0001,
            Supervised = 0x0002
        }
    }
}
