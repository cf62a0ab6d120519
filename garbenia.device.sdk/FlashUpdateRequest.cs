/*
 * Request carrying the "RFP" command word with no payload fields of its own. Its expected reply
 * word comes from FlashUpdateResponse, and CreateResponseType builds a new FlashUpdateResponse
 * without reading source.
 */
namespace garbenia.device.sdk
{
    public class FlashUpdateRequest : RequestMessage
    {
        private const string COMMAND = "RFP";

        public static string CommandWord
        {
            get { return COMMAND; }
        }

        public static string ResponseWord
        {
            get { return FlashUpdateResponse.CommandWord; }
        }

        public override string Command
        {
            get { return COMMAND; }
        }

        public override string ExpectedResponse
        {
            get { return ResponseWord; }
        }

        public override Message CreateResponseType(Message source)
        {
            return new FlashUpdateResponse();
        }
    }
}
