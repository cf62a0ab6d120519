using System;
using System.Linq;
using System.Text;

namespace garbenia.device.sdk
{
    #region Update multiple   functions
    //********************************************************
    //
    // Update or Add card holder with multiples of 1 to 3
    //
    //********************************************************
    /// <summary>
    /// Define a message to be sent to a device
    /// This message, when sent to the device will
    /// Update a record in the creData table.
    /// </summary>
    public class UpdateCardholderRecordMultiple : RequestMessage
    {
        private const string COMMAND = "ACM";

        /// <summary>
        /// Define the command word for the request message.
        /// </summary>
        public static string CommandWord { get { return COMMAND; } }

        /// <summary>
        /// Define the command word for the response message.
        /// </summary>
        public static string ResponseWord { get { return ConfirmCardholderMultipleChange.CommandWord; } }

        /// <summary>
        /// Create a new update cardholder record message
        /// </summary>
        public UpdateCardholderRecordMultiple()
        {
            // Fills all three slots with default holders (Active, empty PIN), so FormatData can
            // read any index below CardCount. The constructor taking a Message does not fill them,
            // so there they stay null unless ParseData sets them.
            CardHolders = new CardHolder[MAXIMUM_CARD_COUNT];
            
            for (int index = 0; index < MAXIMUM_CARD_COUNT; index++)
            {
                CardHolders[index] = new CardHolder();
            }

            var generator = new Random();
            
            // Next(1, 255) excludes 255, so the code is 1 to 254. FormatData never writes it.
            ConfirmationCode = (byte)generator.Next(1, 255);
        }
        
        /// <summary>
        /// Create an update cardholder message based on the supplied message
        /// </summary>
        /// <param name="source">The message that represents a received instance of this message</param>
        public UpdateCardholderRecordMultiple(Message source)
            : base(source)
        { 
        }
        
        /// <summary>
        /// Get the command to send with this message
        /// </summary>
        public override string Command
        {
            get { return COMMAND; }
        }
        
        /// <summary>
        /// Define the expected response to this message.
        /// </summary>
        public override string ExpectedResponse
        {
            get { return ConfirmCardholderMultipleChange.CommandWord; }
        }

        /// <summary>
        /// Get or set the number of cards to included in the message
        /// </summary>
       public byte CardCount 
       {
           get { return cardCount; }

           set
           {
               // Only the upper bound needs checking; zero is allowed and yields a message holding
               // just the count.
               if (value > MAXIMUM_CARD_COUNT)
               {
                   throw new ArgumentOutOfRangeException();
               }

               cardCount = value;
           }
       }

        /// <summary>
        /// The holder of the up to three card records
        /// </summary>
       public readonly CardHolder[] CardHolders = new CardHolder[MAXIMUM_CARD_COUNT];

        #region Obsolete properties

        /// <summary>
        /// Get or set an arbitrary number to identify this message.
        /// </summary>
        /// <remarks>This command doesn't use a confirmation code.</remarks> 
        [Obsolete("This command does not use a confirmation code")] 
        public byte ConfirmationCode { get; set; }

        #endregion

        #region internal methods
        /// <summary>
        /// Format the up to three card holders data for transmission
        /// </summary>
        /// <returns></returns>
        protected override string FormatData()
        {
            var data = new StringBuilder();
            // Count first, then per card: status, PIN, next card index, site code, card code,
            // activation, expiration, IN group, OUT group. ParseData must read in exactly this
            // order, with the same true flags on multi-byte fields.
            data.Append(DataFormatter.FormatByte(CardCount));
            // Only the first CardCount slots are sent; later slots are ignored even if set.
            for (int index = 0; index < CardCount; index++)
            {
                data.Append(DataFormatter.FormatByte((byte)CardHolders[index].RecordStatus));
                data.Append(DataFormatter.FormatPIN(CardHolders[index].PinCode));
                data.Append(DataFormatter.FormatUInt16(CardHolders[index].NextCardIndex,true));
                data.Append(DataFormatter.FormatUInt32(CardHolders[index].SiteCode,true));
                data.Append(DataFormatter.FormatUInt32(CardHolders[index].CardCode,true));
                // Dates go back to their uint form for the wire; ParseData reverses this with
                // UINTToDateTime.
                data.Append(DataFormatter.FormatUInt32(DataHelper.DateTimeToUINT(CardHolders[index].ActivationDate),true));
                data.Append(DataFormatter.FormatUInt32(DataHelper.DateTimeToUINT(CardHolders[index].ExpirationDate),true));
                data.Append(DataFormatter.FormatByte(CardHolders[index].PrivilegeGroupIN));
                data.Append(DataFormatter.FormatByte(CardHolders[index].PrivilegeGroupOUT));

            }
            return data.ToString();
        }
        /// <summary>
        /// Parse the incoming string into the card holders data members
        /// </summary>
        ///<param name="unparsedString">the string to parse.  must not have WWXXX command</param>
        /// <returns>Data not parsed past this point in the line</returns>
        protected override int ParseData(string unparsedString)
        {
            int position = 0;

            // Goes through the CardCount setter, so a received count above 3 throws before any
            // card is read.
            CardCount = DataParser.ParseByte(unparsedString, ref position);
            for (int index = 0; index < CardCount; index++)
            {

                // Each parsed slot gets a fresh holder, so no field from an earlier parse
                // survives; slots at or beyond the count keep what they held.
                CardHolders[index] = new CardHolder();
                CardHolders[index].RecordStatus = (RecordStatus)DataParser.ParseByte(unparsedString,ref position);
                // The PinCode setter rejects a PIN longer than five characters or non-numeric, so
                // such data throws here.
                CardHolders[index].PinCode = DataParser.ParsePIN(unparsedString, ref position);
                CardHolders[index].NextCardIndex = DataParser.ParseUInt16(unparsedString, ref position, true);
                CardHolders[index].SiteCode = DataParser.ParseUInt32(unparsedString, ref position, true);
                CardHolders[index].CardCode = DataParser.ParseUInt32(unparsedString, ref position, true);
                CardHolders[index].ActivationDate = DataHelper.UINTToDateTime(DataParser.ParseUInt32(unparsedString, ref position, true));
                CardHolders[index].ExpirationDate = DataHelper.UINTToDateTime(DataParser.ParseUInt32(unparsedString, ref position, true));
                CardHolders[index].PrivilegeGroupIN = DataParser.ParseByte(unparsedString, ref position);
                CardHolders[index].PrivilegeGroupOUT = DataParser.ParseByte(unparsedString, ref position);
            }

            // Position just past the last card, where any unparsed data begins.
            return position;
        }

        public override Message CreateResponseType(Message source)
        {
            // The reply is wrapped as a confirmation without checking its command word.
            return new ConfirmCardholderMultipleChange(source);
        }
        #endregion
    #region private data

        /// <summary>
        /// Sizes the CardHolders array and caps CardCount; both depend on it.
        /// </summary>
        private const int MAXIMUM_CARD_COUNT = 3;

        /// <summary>
        /// Starts at zero, so until CardCount is set FormatData sends only the count.
        /// </summary>
        private byte cardCount = 0;

   #endregion 
    }
    #endregion

}
