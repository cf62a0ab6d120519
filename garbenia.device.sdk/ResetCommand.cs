using System.Linq;
using System.Text;

namespace garbenia.device.sdk
{
    public class ResetCommand : RequestMessage
    {
        private const string COMMAND = "RST";

        /// <summary>
        /// By default the device reboots and the card table format is left unchanged.
        /// </summary>
        public ResetCommand() 
        {
            Reboot = true;
            CardTableFormat = CardTableFormatChange.DoNotChange;
            MaximumExecutionTime = 60000;  // When a device reboots, it can take a whole minute for it to come back up again
                                           // so we'll set the execution time to one minute so the Messenger doesn't stop
                                           // waiting for a response.
        }

        /// <summary>
        /// Reboot and CardTableFormat are given no defaults here.
        /// </summary>
        public ResetCommand(Message source): base(source)
        {
            MaximumExecutionTime = 60000;  // When a device reboots, it can take a whole minute for it to come back up again
                                           // so we'll set the execution time to one minute so the Messenger doesn't stop
                                           // waiting for a response.        
        }

        public static string CommandWord { get { return COMMAND; } }

        public static string ResponseWord { get { return OKResponse.CommandWord; } }

        public override string Command { get { return CommandWord; } }

        public override string ExpectedResponse { get { return ResponseWord; } }

        /// <summary>
        /// Always true for this command.
        /// </summary>
        public override bool DisconnectAfter { get { return true; } }

        public bool Reboot { get; set; }

        public CardTableFormatChange CardTableFormat { get; set; }

        public override Message CreateResponseType(Message source)
        {
            // Built from the source's raw bytes rather than from the Message itself.
            return new OKResponse(source.RawBytes);
        }

        protected override int ParseData(string unparsedString)
        {
            int offset = 0;

            
            
            // Any nonzero byte means reboot, while FormatData only ever writes 00 or 01.
            Reboot = DataParser.ParseByte(unparsedString, ref offset) == 0x00 ? false : true;
            // The byte is cast without a range check, so values above 2 give an unnamed
            // CardTableFormatChange.
            CardTableFormat = (CardTableFormatChange)DataParser.ParseByte(unparsedString, ref offset);
            

            return offset;
        }

        protected override string FormatData()
        {
            StringBuilder sb = new StringBuilder();
            
            sb.Append(Reboot ? "01" : "00");
            sb.Append(DataFormatter.FormatByte((byte)CardTableFormat));


            return sb.ToString();
        }

        /// <summary>
        /// Has no explicit type or values and is sent as one byte, from 0 WebMode to 2 DoNotChange.
        /// </summary>
        public enum CardTableFormatChange
        {
            WebMode,
            ManagedMode,
            DoNotChange
        }
    }     
}
