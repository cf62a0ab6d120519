/*
 * Holds one cardholder table record and converts it to and from the device's text form. ParseData
 * reads the fields in a fixed order after the base record fields, advancing one shared offset, and
 * FormatData writes them back in that same order. Activation and expiration dates are kept as raw
 * uint values and are converted to DateTime through DataHelper on each property access. The six
 * name and contact strings form a trailing section that parsing reads only when it is present but
 * formatting always writes.
 */
using System;
using System.Text;

namespace garbenia.device.sdk
{
    public class CardholderRecord : RecordResponse
    {
        #region Private members

        /// <summary>
        /// Raw device value for the activation date; FormatData writes this field directly, without
        /// going back through DateTime.
        /// </summary>
        private uint activationDate;
        private uint expirationDate;
        /// <summary>
        /// Holds either an empty string or a string of at most five characters that
        /// Convert.ToUInt32 accepts, as the PinCode setter enforces.
        /// </summary>
        private String pinCode;

        #endregion

		#region Constructers

        public CardholderRecord()
		{
			// Goes through the setter, so the field starts as an empty string rather than null.
			PinCode = "";
		}

		public CardholderRecord(Message source)
			: base(source)
		{ }

		#endregion

		#region Properties

        public RecordStatus RecordStatus
        {
            get;
            set;
        }

        public String PinCode 
        {
            get { return pinCode; }

            set 
            {
                // Null and empty both collapse to "", so this path never stores null.
                if(string.IsNullOrEmpty(value))
                {
                    this.pinCode="";
                    return;
                }
                // Length is checked before the numeric test, so "123456" fails here with
                // ArgumentException even though it is a number.
                if (value.Length > 5)
                {
                    throw new ArgumentException("PIN must be five digits or less");
                }

                // Ensure the PIN is a number
                Convert.ToUInt32(value);
                // Reached only when the conversion above did not throw; its result is discarded
                // and the original text, including any leading zeros such as "00042", is what gets
                // stored.
                pinCode = value;
            }
        }

        public UInt16 NextCardIndex 
        {
            get;
            set;
        }

        public UInt32 SiteCode 
        {
            get;
            set;
        }

        public UInt32 CardCode 
        {
            get;
            set;
        }

        public String FirstName 
        {
            get;
            set;
        }

        public String LastName 
        {
            get;
            set;
        }

        public String CompanyName 
        {
            get;
            set;
        }

        public String PhoneNumber 
        {
            get;
            set;
        }

        public String MiddleInitial 
        {
            get;
            set;
        }

        public String LicensePlate 
        {
            get;
            set;
        }

        public DateTime ActivationDate 
        {
            // Converted on every access, so the field always holds the uint form from DataHelper,
            // which is what FormatData sends.
            get { return DataHelper.UINTToDateTime(activationDate); }
            set { activationDate = DataHelper.DateTimeToUINT(value); }
        }

        public DateTime ExpirationDate 
        {
            get { return DataHelper.UINTToDateTime(expirationDate); }
            set { expirationDate = DataHelper.DateTimeToUINT(value); }
        }

        public Byte PrivilegeGroupIN 
        {
            get;
            set;
        }

        public Byte PrivilegeGroupOUT 
        {
            get;
            set;
        }
	#endregion

		#region Message overrides

		protected override Int32 ParseData(String unparsedString)
		{
			// The base record fields come first in the string, so parsing continues from the
			// offset the base class returns.
			Int32 currentOffset = base.ParseData(unparsedString);
			RecordStatus = (RecordStatus)DataParser.ParseByte(unparsedString, ref currentOffset);
			// Assigned through the PinCode setter, so a parsed PIN longer than five characters or
			// not accepted by Convert.ToUInt32 throws here.
			PinCode = DataParser.ParsePIN(unparsedString, ref currentOffset);
			NextCardIndex = DataParser.ParseUInt16(unparsedString, ref currentOffset, true);
			SiteCode = DataParser.ParseUInt32(unparsedString, ref currentOffset, true);
			CardCode = DataParser.ParseUInt32(unparsedString, ref currentOffset, true);
			// The parsed uint becomes a DateTime, and the setter then turns it back into the
			// stored uint.
			ActivationDate = DataHelper.UINTToDateTime(DataParser.ParseUInt32(unparsedString, ref currentOffset, true));
			ExpirationDate = DataHelper.UINTToDateTime(DataParser.ParseUInt32(unparsedString, ref currentOffset, true));
			PrivilegeGroupIN = DataParser.ParseByte(unparsedString, ref currentOffset);
			PrivilegeGroupOUT = DataParser.ParseByte(unparsedString, ref currentOffset);

			// A record may end after the two privilege groups; in that case the six strings keep
			// their current values.
			if (unparsedString.Length > currentOffset)
			{
				// The record contains the extended attributes
				if (unparsedString[currentOffset++] == ' ')
				{
                    // The separator character is consumed even when it is not a space, and only a
                    // space leads to these six reads, taken in the same order FormatData writes
                    // them.
                    LastName = DataParser.ParseVariableString(unparsedString, ref currentOffset);
                    FirstName = DataParser.ParseVariableString(unparsedString, ref currentOffset);
                    MiddleInitial = DataParser.ParseVariableString(unparsedString, ref currentOffset);
                    PhoneNumber = DataParser.ParseVariableString(unparsedString, ref currentOffset);
                    LicensePlate = DataParser.ParseVariableString(unparsedString, ref currentOffset);
                    CompanyName = DataParser.ParseVariableString(unparsedString, ref currentOffset);
				}
			}

			return currentOffset;
		}

		protected override String FormatData()
		{
			StringBuilder message = new StringBuilder();
			message.Append(base.FormatData());
			message.Append(DataFormatter.FormatByte((byte)RecordStatus));
			message.Append(DataFormatter.FormatPIN(PinCode));
			message.Append(DataFormatter.FormatUInt16(NextCardIndex, true));
			message.Append(DataFormatter.FormatUInt32(SiteCode, true));
			message.Append(DataFormatter.FormatUInt32(CardCode, true));
			message.Append(DataFormatter.FormatUInt32(activationDate, true));
			message.Append(DataFormatter.FormatUInt32(expirationDate, true));
			message.Append(DataFormatter.FormatByte(PrivilegeGroupIN));
			message.Append(DataFormatter.FormatByte(PrivilegeGroupOUT));

			// The separator and all six strings are always written, so parsing this output takes
			// the extended branch.
			message.Append(" ");
			message.Append(DataFormatter.FormatVariableString(LastName));
			message.Append(DataFormatter.FormatVariableString(FirstName));
			message.Append(DataFormatter.FormatVariableString(MiddleInitial));
			message.Append(DataFormatter.FormatVariableString(PhoneNumber));
			message.Append(DataFormatter.FormatVariableString(LicensePlate));
			message.Append(DataFormatter.FormatVariableString(CompanyName));

			return message.ToString();
		}
		#endregion
	}
}
