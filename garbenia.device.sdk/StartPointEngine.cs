/*
 * Request with the command "GO!" and no data fields, which expects the OK response word.
 */
namespace garbenia.device.sdk
{
    public class StartPointEngine : RequestMessage
    {
        private const string COMMAND = "GO!";

        public static string CommandWord { get { return COMMAND; } }

        public static string ResponseWord { get { return OKResponse.CommandWord; } }

        public override string Command { get { return CommandWord; } }

        public override string ExpectedResponse { get { return ResponseWord; } }

        /// <summary>
        /// The source message is ignored and a fresh OKResponse is returned, so nothing from the
        /// reply is carried into it.
        /// </summary>
        public override Message CreateResponseType(Message source)
        {
            return new OKResponse();
        }
    }
}
