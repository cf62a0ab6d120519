/*
 * Reply to a heartbeat, identified by "HBC", with no payload fields. Its instance Command and
 * static CommandWord return the same constant, so request classes can name the expected reply
 * without creating an instance.
 */
namespace garbenia.device.sdk
{
    public class HeartbeatResponse : Message
    {
        private const string COMMAND = "HBC";

        public HeartbeatResponse()
            : base()
        {
        }

        public HeartbeatResponse(Message source)
            : base(source)
        {
        }

        public static string CommandWord
        {
            get
            {
                return HeartbeatResponse.COMMAND;
            }
        }

        public override string Command
        {
            get
            {
                return HeartbeatResponse.CommandWord;
            }
        }
    }
}
