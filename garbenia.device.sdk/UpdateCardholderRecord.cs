/*
 * Builds the request that adds or updates a cardholder on the device and expects a
 * ConfirmCardholderChange in reply. FormatData first writes a confirmation byte, the site and card
 * codes, the record length, the status and the PIN. A second block follows with the card index,
 * the codes again, the activation and expiration dates and two privilege groups, then a space and
 * six variable-length name and contact strings. ParseData reads the same layout. The constructors
 * either fill in defaults or copy a CardholderRecord, and both pick a random confirmation code.
 */
using System;
using System.Text;

namespace garbenia.device.sdk {
    public class UpdateCardholderRecord : RequestMessage {
        private const string COMMAND = "ADC";

        /// <summary>
        /// Defaults to an active record with no PIN. Random.Next(1, 255) excludes 255, so the
        /// confirmation code runs from 1 to 254 and is never 0.
        /// </summary>
        public UpdateCardholderRecord() {
			RecordStatus = RecordStatus.Active;
			RecordLength = 176;
			PinCode = "";
			Random rnd = new Random();
			ConfirmationCode = (byte)rnd.Next(1, 255);
		}

        public UpdateCardholderRecord(Message source) : base(source) { }

        /// <summary>
        /// Every field is copied from the record except the confirmation code, which is drawn
        /// fresh, and the record length, which is fixed at 176. Copies go through the setters, so a
        /// PIN longer than five characters or not numeric makes this constructor throw.
        /// </summary>
        public UpdateCardholderRecord(CardholderRecord record) {
			ActivationDate = record.ActivationDate;
			CardCode = record.CardCode;
			CompanyName = record.CompanyName;
			ExpirationDate = record.ExpirationDate;
			FirstName = record.FirstName;
			LastName = record.LastName;
			LicensePlate = record.LicensePlate;
			MiddleInitial = record.MiddleInitial;
			NextCardIndex = record.NextCardIndex;
			PhoneNumber = record.PhoneNumber;
			PinCode = record.PinCode;
			PrivilegeGroupIN = record.PrivilegeGroupIN;
			PrivilegeGroupOUT = record.PrivilegeGroupOUT;
			RecordStatus = record.RecordStatus;
			SiteCode = record.SiteCode;
			RecordLength = 176;
			Random rnd = new Random();
			ConfirmationCode = (byte)rnd.Next(1, 255);
		}

        public byte ConfirmationCode {
            get;
            set;
        }

        public byte RecordLength {
            get;
            set;
        }

        public uint SiteCode {
			get;
			set;
		}

		public uint CardCode {
			get;
			set;
		}

        private string pinCode;

        public string PinCode {
            get {
                return pinCode;
            }
            set {
                // Null and empty both become "", so after any assignment the getter returns a
                // string rather than null.
                if (string.IsNullOrEmpty(value)) {
                    pinCode = "";
                    return;
                }

                // Length is checked first, so "123456" throws ArgumentException. The
                // Convert.ToUInt32 call below is kept only for its FormatException on non-numeric
                // text, which stops the value from reaching the field.
                if (value.Length > 5) {
                    throw new ArgumentException("PIN must be five digits or less");
                }
                // make sure it's an all-digit string
                Convert.ToUInt32(value);

                pinCode = value;
            }
        }

        public string FirstName {
			get;
			set;
		}

		public string LastName {
			get;
			set;
		}

		public string LicensePlate {
			get;
			set;
		}

        public static string CommandWord {
            get { return COMMAND; }
        }

        public static string ResponseWord {
            get {
                return ConfirmCardholderChange.CommandWord;
            }
        }

        /// <summary>
        /// Dates are held in the uint form DataHelper produces. The DateTime properties convert on
        /// each get and set, and FormatData writes these raw fields.
        /// </summary>
        private uint activationDate;

        public DateTime ActivationDate {
            get {
                return DataHelper.UINTToDateTime(activationDate);
            }
            set {
                activationDate = DataHelper.DateTimeToUINT(value);
            }
        }

        private uint expirationDate;

        public DateTime ExpirationDate {
            get {
                return DataHelper.UINTToDateTime(expirationDate);
            }
            set {
                expirationDate = DataHelper.DateTimeToUINT(value);
            }
        }

        public byte PrivilegeGroupIN {
			get;
			set;
		}

		public byte PrivilegeGroupOUT {
			get;
			set;
		}

		public string MiddleInitial {
			get;
			set;
		}

		public string PhoneNumber {
			get;
			set;
		}

		public string CompanyName {
			get;
			set;
		}

		public UInt16 NextCardIndex {
			get;
			set;
		}

        public RecordStatus RecordStatus {
            get;
            set;
        }

        protected override int ParseData(string unparsedString) {
            int start = 0;

            ConfirmationCode = DataParser.ParseByte(unparsedString, ref start);
            
			// Site and card code are read here and again in the second block. The later reads
			// overwrite these values, so the second block wins.
			SiteCode = DataParser.ParseUInt32(unparsedString, ref start, false);
			CardCode = DataParser.ParseUInt32(unparsedString, ref start, false);

			RecordLength = DataParser.ParseByte(unparsedString, ref start);
			RecordStatus = (RecordStatus)DataParser.ParseByte(unparsedString, ref start);
			// Setting PinCode applies its length and numeric checks to the parsed PIN.
			PinCode = DataParser.ParsePIN(unparsedString, ref start);

			NextCardIndex = DataParser.ParseUInt16(unparsedString, ref start, true);
			SiteCode = DataParser.ParseUInt32(unparsedString, ref start, true);
			CardCode = DataParser.ParseUInt32(unparsedString, ref start, true);
			// The parsed uint is turned into a DateTime, and the setter converts it back into
			// activationDate.
			ActivationDate = DataHelper.UINTToDateTime(DataParser.ParseUInt32(unparsedString, ref start, true));
			ExpirationDate = DataHelper.UINTToDateTime(DataParser.ParseUInt32(unparsedString, ref start, true));
			PrivilegeGroupIN = DataParser.ParseByte(unparsedString, ref start);
			PrivilegeGroupOUT = DataParser.ParseByte(unparsedString, ref start);

			// The name block is optional: it is read only when text remains and the next character
			// is a space. That character is consumed either way, so if it is not a space no names
			// are read and the returned offset is one past it.
			if (unparsedString.Length > start) {
				if (unparsedString[start++] == ' ') {
					LastName = DataParser.ParseVariableString(unparsedString, ref start);
					FirstName = DataParser.ParseVariableString(unparsedString, ref start);
					MiddleInitial = DataParser.ParseVariableString(unparsedString, ref start);

					PhoneNumber = DataParser.ParseVariableString(unparsedString, ref start);
					LicensePlate = DataParser.ParseVariableString(unparsedString, ref start);
					CompanyName = DataParser.ParseVariableString(unparsedString, ref start);
				}
			}

            return start;
        }

        protected override string FormatData() {
            StringBuilder data = new StringBuilder();

            // Same field order as ParseData; any change must be made in both methods.
            data.Append(DataFormatter.FormatByte(ConfirmationCode));
            
			data.Append(DataFormatter.FormatUInt32(SiteCode, false));
			data.Append(DataFormatter.FormatUInt32(CardCode, false));

			data.Append(DataFormatter.FormatByte(RecordLength));
			data.Append(DataFormatter.FormatByte((byte)RecordStatus));
			data.Append(DataFormatter.FormatPIN(PinCode));

			data.Append(DataFormatter.FormatUInt16(NextCardIndex, true));
			// Both copies of the site and card codes come from the same properties. This copy is
			// written with the opposite flag value from the first pair.
			data.Append(DataFormatter.FormatUInt32(SiteCode, true));
			data.Append(DataFormatter.FormatUInt32(CardCode, true));
			data.Append(DataFormatter.FormatUInt32(activationDate, true));
			data.Append(DataFormatter.FormatUInt32(expirationDate, true));
			data.Append(DataFormatter.FormatByte(PrivilegeGroupIN));
			data.Append(DataFormatter.FormatByte(PrivilegeGroupOUT));

			// The separator and all six strings are always written, so output from this method
			// takes the name branch in ParseData.
			data.Append(" ");
			data.Append(DataFormatter.FormatVariableString(LastName));
			data.Append(DataFormatter.FormatVariableString(FirstName));
			data.Append(DataFormatter.FormatVariableString(MiddleInitial));

			data.Append(DataFormatter.FormatVariableString(PhoneNumber));
			data.Append(DataFormatter.FormatVariableString(LicensePlate));
			data.Append(DataFormatter.FormatVariableString(CompanyName));
			
            return data.ToString();
        }

        public override Message CreateResponseType(Message source){
            return new ConfirmCardholderChange(source);
        }

        public override string Command {
			get { return COMMAND; }
		}

		public override string ExpectedResponse {
			get { return ConfirmCardholderChange.CommandWord; }
		}
    }
}
