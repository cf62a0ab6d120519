/*
 * Update request that carries one Wiegand format table record. After the base record fields the
 * data holds status, total bit count, a UInt16 of option flags, the site and card code start bits
 * and lengths, eight EvenBitMask bytes, eight OddBitMask bytes and a 20-character description. The
 * three Boolean options share the one flags word: ParseData tests each WiegandFormatFlags bit with
 * a mask, and FormatData ORs the set ones back together. The default constructor marks the record
 * active with length 44, and the WiegandFormatRecord constructor copies each value, including both
 * masks byte by byte.
 */
using System;
using System.Text;


namespace garbenia.device.sdk
{
	public class UpdateWiegandFormatRecord : UpdateRecord
    {
        #region Constructors

        public UpdateWiegandFormatRecord() : base()
        {
            TableID = TableIndex.WiegandFormat;
            RecordStatus = RecordStatus.Active;
            // Set only by the default constructor; the other constructors leave the length to the
            // base class.
            RecordLength = 44;
        }

        public UpdateWiegandFormatRecord(Message source) : base(source)
        { }

        public UpdateWiegandFormatRecord(WiegandFormatRecord record) : base(record)
        {
            RecordStatus = record.RecordStatus;
            TotalBits = record.TotalBits;
            ParityEnabled = record.ParityEnabled;
            Bidirectional = record.Bidirectional;
            InterpretPIN = record.InterpretPIN;
            SiteCodeStartBit = record.SiteCodeStartBit;
            SiteCodeLength = record.SiteCodeLength;
            CardCodeStartBit = record.CardCodeStartBit;
            CardCodeLength = record.CardCodeLength;
            Description = record.Description;

            // Both masks have the same length, so one loop copies them; the source record must
            // expose at least eight bytes in each.
            for (int i = 0; i < EvenBitMask.Length; i++)
            {
                EvenBitMask[i] = record.EvenBitMask[i];
                OddBitMask[i] = record.OddBitMask[i];
            }
        }

        #endregion
        #region Constants

        const Int32 DESCRIPTION_LENGTH = 20;

        /// <summary>
        /// Used for the parse loops, while FormatData uses the arrays' Length; both equal eight
        /// because the arrays are created with this constant.
        /// </summary>
        const Int32 NUMBER_BIT_FLAG_BYTES = 8;
        
        #endregion

        #region public properties

        public RecordStatus RecordStatus 
        {
            get;
            set;
        }

        public Byte TotalBits 
        {
            get;
            set;
        }

        public Boolean ParityEnabled 
        {
            get;
            set;
        }

        public Boolean Bidirectional 
        {
            get;
            set;
        }

        public Boolean InterpretPIN 
        {
            get;
            set;
        }

        public Byte SiteCodeStartBit
        {
            get;
            set;
        }

        public Byte SiteCodeLength
        {
            get;
            set;
        }

        public Byte CardCodeStartBit 
        {
            get;
            set;
        }

        public Byte CardCodeLength 
        {
            get;
            set;
        }

        /// <summary>
        /// The references are fixed, but ParseData and the copy constructor fill the bytes in
        /// place.
        /// </summary>
        public readonly byte[] EvenBitMask = new byte[NUMBER_BIT_FLAG_BYTES];
        public readonly byte[] OddBitMask = new byte[NUMBER_BIT_FLAG_BYTES];

        /// <summary>
        /// Unlike the calendar description, this has no length check, so text longer than 20
        /// characters is handed to FormatString with length 20 as it is.
        /// </summary>
        public String Description 
        {
            get;
            set;
        }

        #endregion

        #region MessageOverrides
        protected override Int32 ParseData(String unparsedData)
        {
            Int32 currentOffSet = base.ParseData(unparsedData);
            RecordStatus = (RecordStatus)DataParser.ParseByte(unparsedData, ref currentOffSet);
            TotalBits = DataParser.ParseByte(unparsedData, ref currentOffSet);
            // The flags word is read once and each option is a separate bit test, so flag bits
            // with no matching property are dropped on parse and are not sent on format.
            WiegandFormatFlags wiegandFormatState = (WiegandFormatFlags)DataParser.ParseUInt16(unparsedData, ref currentOffSet, true);
            ParityEnabled = (((ushort)wiegandFormatState & (ushort)WiegandFormatFlags.ParityEnabled) != 0);
            Bidirectional=(((ushort)wiegandFormatState & (ushort)WiegandFormatFlags.Bidirectional)!=0);
            InterpretPIN = (((ushort)wiegandFormatState & (ushort)WiegandFormatFlags.InterpretPIN) != 0);
            SiteCodeStartBit = DataParser.ParseByte(unparsedData, ref currentOffSet);
            SiteCodeLength = DataParser.ParseByte(unparsedData, ref currentOffSet);
            CardCodeStartBit = DataParser.ParseByte(unparsedData, ref currentOffSet);
            CardCodeLength = DataParser.ParseByte(unparsedData, ref currentOffSet);

            for (Int32 currentBitMaskByte = 0; currentBitMaskByte < NUMBER_BIT_FLAG_BYTES; currentBitMaskByte++)
            {
                EvenBitMask[currentBitMaskByte] = DataParser.ParseByte(unparsedData, ref currentOffSet);
            }

            for (Int32 currentBitMaskByte = 0; currentBitMaskByte < NUMBER_BIT_FLAG_BYTES; currentBitMaskByte++)
            {
                OddBitMask[currentBitMaskByte] = DataParser.ParseByte(unparsedData, ref currentOffSet);
            }

            Description = DataParser.ParseString(unparsedData, ref currentOffSet, DESCRIPTION_LENGTH);
            return currentOffSet;
        }
        
        protected override String FormatData()
        {
            StringBuilder message = new StringBuilder();
            message.Append(base.FormatData());
            message.Append(DataFormatter.FormatByte((byte)RecordStatus));
            message.Append(DataFormatter.FormatByte(TotalBits));
            // Unset options add 0, so a record with all three options false sends a flags word of
            // zero.
            WiegandFormatFlags wiegandFormatState = (ParityEnabled ? WiegandFormatFlags.ParityEnabled : 0);
            wiegandFormatState |= (Bidirectional ? WiegandFormatFlags.Bidirectional : 0);
            wiegandFormatState |= (InterpretPIN ? WiegandFormatFlags.InterpretPIN : 0);
            message.Append(DataFormatter.FormatUInt16((ushort)wiegandFormatState, true));
            message.Append(DataFormatter.FormatByte(SiteCodeStartBit));
            message.Append(DataFormatter.FormatByte(SiteCodeLength));
            message.Append(DataFormatter.FormatByte(CardCodeStartBit));
            message.Append(DataFormatter.FormatByte(CardCodeLength));
            for (int i = 0; i < EvenBitMask.Length; i++)
            {
                message.Append(DataFormatter.FormatByte(EvenBitMask[i]));
            }
            for (int i = 0; i < OddBitMask.Length; i++)
            {
                message.Append(DataFormatter.FormatByte(OddBitMask[i]));
            }
            message.Append(DataFormatter.FormatString(Description, DESCRIPTION_LENGTH));
            return message.ToString();
        }
        #endregion
    }
}
