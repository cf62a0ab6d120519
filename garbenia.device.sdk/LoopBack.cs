/*
 * Request sending "LPB" whose ExpectedResponse is its own Data, so the expected reply is the
 * payload itself rather than a fixed command word.
 */
namespace garbenia.device.sdk
{
    public class LoopBack : RequestMessage
    {
        private const string COMMAND = "LPB";

        public static string CommandWord
        {
            get { return COMMAND; }
        }

        public override string Command
        {
            get { return CommandWord; }
        }

        public override string ExpectedResponse
        {
            get { return Data; }
        }
    }
}
