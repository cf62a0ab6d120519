/*
 * Point record update for a MAXTERM point, whose payload is 24 UInt16 terms after the base point
 * fields. On the wire each term packs an invert flag into its top bit and an index into the low 15
 * bits. ParseData splits these into the Terms and InvertTerms arrays, and FormatData merges them
 * back.
 */
using System;
using System.Text;


namespace garbenia.device.sdk
{
    /// <summary>
    /// Request to update a MAXTERM point record to the device
    /// </summary>
    public class UpdateMaxTermRecord : UpdatePointRecord
    {
        #region Constructors
        public UpdateMaxTermRecord() : base()
        {
            PointType = PointType.MaxTerm;
            // No Tick is set here, unlike the anti-passback and device manager updates.
            Flags = IPOINT_FLAG_MAXTERM;

            RecordLength = RECORD_LENGTH;
        }

        public UpdateMaxTermRecord(Message source) : base(source)
        { }

        public UpdateMaxTermRecord(MaxTermRecord record)
            : base(record)
        {

           //copy both the invert flags and the term indexes
            for (int i = 0; i < TERM_COUNT; i++)
            {
                InvertTerms[i] = record.InvertTerms[i];
                Terms[i] = record.Terms[i];
            }
        }

        #endregion

        #region Constants

        const Int32 RECORD_LENGTH = 66;
        
        const Int32 TERM_COUNT=24;

        const UInt16 INVERT_FLAG = 0x8000;

        const UInt16 TERM_MASK = 0x7FFF;

        const PointFlagMasks IPOINT_FLAG_MAXTERM = PointFlagMasks.IPOINT_FLAG_INITIAL_POLL_EVENT_EN |
                                                   PointFlagMasks.IPOINT_FLAG_INITIAL_FORCE_EVENT_EN |
                                                   PointFlagMasks.IPOINT_FLAG_POINT_ENABLED |
                                                   PointFlagMasks.IPOINT_FLAG_INITIAL_POINT_FORCE_EVENT;
        #endregion 

 

        #region Public Properites

        /// <summary>
        /// Values must stay at or below 0x7FFF: FormatData writes them unmasked, so a higher value
        /// reaches the wire with the invert bit already set and reads back as inverted.
        /// </summary>
        public readonly UInt16[] Terms = new UInt16[TERM_COUNT];
        public readonly Boolean[] InvertTerms = new Boolean[TERM_COUNT];

        #endregion

        #region Message override methods

        protected override Int32 ParseData(String unparsedData)
        {
            Int32 currentOffSet = base.ParseData(unparsedData);
            for (int currentTerm = 0; currentTerm < TERM_COUNT; currentTerm++)
            {
                Terms[currentTerm] = DataParser.ParseUInt16(unparsedData, ref currentOffSet, true);
                // For example, 0x8005 yields InvertTerms true and Terms 5, while 0x0005 yields
                // false and 5.
                InvertTerms[currentTerm] = ((Terms[currentTerm] & INVERT_FLAG) != 0);
                Terms[currentTerm] = (UInt16)(Terms[currentTerm] & TERM_MASK);
            }

            return currentOffSet;
        }

        protected override String FormatData()
        {
            StringBuilder message = new StringBuilder(200);
            UInt16  currentTerm;
            message.Append(base.FormatData());
            for (Int32 termIndex = 0; termIndex < TERM_COUNT; termIndex++)
            {
                currentTerm = Terms[termIndex];

                // Setting the flag only ORs in 0x8000; a false flag leaves the term value exactly
                // as stored.
                if (InvertTerms[termIndex])
                    currentTerm |= INVERT_FLAG;
                message.Append(DataFormatter.FormatUInt16(currentTerm, true));
            }
            return message.ToString();
        }
        #endregion
    }
}
