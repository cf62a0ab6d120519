namespace garbenia.device.sdk
{
    using System.Text;

    /// <summary>
    ///  Defines a minimum term point to send to a device
    /// </summary>
    public class UpdateMinTermRecord : UpdatePointRecord
    {
        private const int RECORD_LENGTH = 66;

        private const int TERM_COUNT = 24;

        private const ushort INVERT_FLAG = 0x8000;

        private const ushort TERM_MASK = 0x7fff;

        private const PointFlagMasks IPOINT_FLAG_MINTERM =
                PointFlagMasks.IPOINT_FLAG_INITIAL_POLL_EVENT_EN |
                PointFlagMasks.IPOINT_FLAG_INITIAL_FORCE_EVENT_EN |
                PointFlagMasks.IPOINT_FLAG_POINT_ENABLED |
                PointFlagMasks.IPOINT_FLAG_INITIAL_POINT_FORCE_EVENT;

        /// <summary>
        /// Define a minimum term point to updating it on a device
        /// </summary>
        public UpdateMinTermRecord()
        {
            // The implicit base() runs first and sets the point table and defaults. These lines
            // then replace the type, flags and length.
            PointType = PointType.MinTerm;
            Flags = IPOINT_FLAG_MINTERM;
            RecordLength = RECORD_LENGTH;
        }

        /// <summary>
        /// Create a new minterm from an existing message
        /// </summary>
        /// <param name="source">A message used to share attributes with this message</param>
        public UpdateMinTermRecord(Message source)
            : base(source) { }

        /// <summary>
        /// Create a new update message based off of an existing minterm point record
        /// </summary>
        /// <param name="record"></param>
        public UpdateMinTermRecord(MinTermRecord record)
            : base(record)
        {
            // Element-by-element copy, because both arrays are readonly. The source record must
            // hold at least TERM_COUNT entries in each array.
            for (int i = 0; i < TERM_COUNT; i++)
            {
                InvertTerms[i] = record.InvertTerms[i];
                 Terms[i] = record.Terms[i];
            }
        }

        /// <summary>
        /// List of Terms that feed the minterm
        /// </summary>
        public readonly ushort[] Terms = new ushort[TERM_COUNT];

        /// <summary>
        /// list of bits to determine if terms are inverted or not
        /// </summary>
        public readonly bool[] InvertTerms = new bool[TERM_COUNT];

       #region internal methods

        /// <summary>
        /// Parses a point record-specific formatted string
        /// </summary>
        /// <param name="unparsedData">the string to parse</param>
        /// <returns>the position in the string where the parsing ended</returns>
        protected override int ParseData(string unparsedData)
        {
            int position = base.ParseData(unparsedData);

            for (int index = 0; index < TERM_COUNT; index++)
            {
                // Term words start where the common point fields end and are read in index order,
                // TERM_COUNT of them.
                Terms[index] = DataParser.ParseUInt16(unparsedData,ref position, true);

                // Bit 15 of each word is the invert flag. For example, 0x8003 gives term 3,
                // inverted. The flag is taken before the mask below clears it.
                InvertTerms[index] = ((INVERT_FLAG & Terms[index]) == 0) ? false : true;
                Terms[index] = (ushort)(Terms[index] & TERM_MASK);
            }

            return position;
        }

        /// <summary>
        /// Formats a point record-specific formatted string
        /// </summary>
        /// <returns>The formated string</returns>
        protected override string FormatData()
        {
            var data = new StringBuilder(200);

            data.Append(base.FormatData());
            for (int index = 0; index < TERM_COUNT; index++ )
            {
                ushort term = Terms[index];
                // The invert flag is merged back into bit 15. A term value above 0x7FFF would
                // already set that bit and read back as inverted.
                if (InvertTerms[index])
                    term |= INVERT_FLAG;
                data.Append(DataFormatter.FormatUInt16(term,true));
            }
            return data.ToString();
        }
        #endregion

    }
}
