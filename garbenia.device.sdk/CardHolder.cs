using System;

namespace garbenia.device.sdk
{
    /// <summary>
    /// Definition for a Cardholder
    /// </summary>
    public class CardHolder
    {
        #region internal Members
        /// <summary>
        /// Stored in the uint form that DataHelper converts to and from; the DateTime properties
        /// below convert on every get and set.
        /// </summary>
        private string pinCode;
        private uint activationDate;
        private uint expirationDate;
        #endregion

        /// <summary>
        /// Create a new card holder
        /// </summary>
        public CardHolder()
        {
            // Goes through the PinCode setter; an empty string is the "no PIN" value.
            PinCode = "";
            RecordStatus = RecordStatus.Active;
        }

        /// <summary>
        /// Get or set the site code for this card holder
        /// </summary>
        /// <remarks> Site code is a site identification from card</remarks>
        public uint SiteCode { get; set; }

        /// <summary>
        /// Get or set the cardholder's card code for this message
        /// </summary>
        /// <remarks>Card code is the actual card number from the card.</remarks>
        public uint CardCode { get; set; }

        /// <summary>
        /// Get or set the pin code for this card holder
        /// </summary>
        public string PinCode {   
            get { return pinCode;  } 
            set {
                // Null and empty are both stored as "", so the getter never returns null.
                if (String.IsNullOrEmpty(value))
                {
                    pinCode = "";
                    return ;
                }
                // Length is checked before content, so "123456" fails here with ArgumentException.
                if (value.Length > 5)
                    throw new System.ArgumentException("PIN must be five digits or less");

                // The result is discarded; the call throws FormatException or OverflowException
                // for text that is not an unsigned number, so such text is never stored.
                System.Convert.ToUInt32(value);

                pinCode = value;
            } 
         }

        /// <summary>
        /// Get or set the Activation Date for the card holder
        /// </summary>
        public DateTime ActivationDate {
            get { return  DataHelper.UINTToDateTime(activationDate); }
            set { activationDate = DataHelper.DateTimeToUINT(value); }
        }

        /// <summary>
        /// Get or set the Expiration Date for this cardholder
        /// </summary>
        public DateTime ExpirationDate {
            get { return DataHelper.UINTToDateTime(expirationDate); }
            set { expirationDate = DataHelper.DateTimeToUINT(value); }
        }   

        /// <summary>
        /// Get or set the Privilege Group Index for the IN side
        /// </summary>
        public byte PrivilegeGroupIN { get; set; }

        /// <summary>
        /// Get or set the Privilege Group for the OUT side
        /// </summary>
        public byte PrivilegeGroupOUT { get; set; }
        
        /// <summary>
        /// Get or set teh Next Card for this Card Holder
        /// </summary>
        public ushort NextCardIndex { get; set; }

        /// <summary>
        /// Get or set the record status
        /// </summary>
        public RecordStatus RecordStatus { get; set; }
    }

}
