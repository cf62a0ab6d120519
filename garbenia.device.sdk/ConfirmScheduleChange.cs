/*
 * Represents the "CFS" message that confirms a schedule change, carried as three bytes: a
 * confirmation code, a schedule ID and a range ID. ParseData reads them from the start of the data
 * and FormatData writes them in the same order, so the two stay symmetric.
 */
using System;
using System.Text;

namespace garbenia.device.sdk
{
    public class ConfirmScheduleChange : Message
    {
        const String COMMAND = "CFS";
        public ConfirmScheduleChange()
        {
        }

        public ConfirmScheduleChange(Message source)
            : base(source)
        {
        }

        public static String CommandWord
        {
            get { return COMMAND; }
        }

        public override String Command
        {
            get { return CommandWord; }
        }

        protected override Int32 ParseData(String unparsedData)
        {
            // Parsing starts at zero and does not call base.ParseData, unlike the record types.
            Int32 offset = 0;
            ConfirmationCode = DataParser.ParseByte(unparsedData, ref offset);
            ScheduleID = DataParser.ParseByte(unparsedData, ref offset);
            RangeID = DataParser.ParseByte(unparsedData, ref offset);

            return offset;
        }


        protected override String FormatData()
        {
            StringBuilder message = new StringBuilder();
            message.Append(DataFormatter.FormatByte(ConfirmationCode));
            message.Append(DataFormatter.FormatByte(ScheduleID));
            // Wire order is confirmation code, schedule, range, which differs from the order the
            // properties are declared in.
            message.Append(DataFormatter.FormatByte(RangeID));
            return message.ToString();
        }

        #region Public properties

        public Byte ConfirmationCode
        {
            get;set;
        }

        public Byte RangeID 
        {
            get;set;
        }

        public Byte ScheduleID 
        {
            get;set;
        }
        #endregion
    }
}
