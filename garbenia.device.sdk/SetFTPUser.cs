/*
 * "SFU" request that carries a username and a password as two variable-length strings. It expects
 * the reply word from ConfirmUserChange, which CreateResponseType builds from the received
 * message.
 */
using System.Text;

namespace garbenia.device.sdk
{
    public class SetFTPUser : RequestMessage
    {
        private const string COMMAND = "SFU";
        private const int MAX_USERNAME_LENGTH = 10;
        private const int MAX_PASSWORD_LENGTH = 10;

        public static string CommandWord
        {
            get { return COMMAND; }
        }

        public static string ResponseWord
        {
            get { return ConfirmUserChange.CommandWord; }
        }

        public override string Command
        {
            get { return CommandWord; }
        }

        public override string ExpectedResponse
        {
            get { return ResponseWord; }
        }

        protected override string FormatData()
        {
            StringBuilder sb = new StringBuilder();
            // Username goes first and password second, and ParseData reads them back in the same
            // order, so swapping either side swaps the two values.
            sb.Append(DataFormatter.FormatVariableString(Username));
            sb.Append(DataFormatter.FormatVariableString(Password));

            return sb.ToString();
        }

        protected override int ParseData(string unparsedString)
        {
            int index = 0;
            this.Username = DataParser.ParseVariableString(unparsedString, ref index);
            this.Password = DataParser.ParseVariableString(unparsedString, ref index);

            return index;
        }

        public override Message CreateResponseType(Message source)
        {
            return new ConfirmUserChange(source);
        }

        public string Username
        {
            get;
            set;
        }

        public string Password
        {
            get;
            set;
        }
    }
}
