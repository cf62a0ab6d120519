/*
 * Heartbeat request that sends "HBT" and expects the word defined by HeartbeatResponse;
 * CreateResponseType wraps the received message in a HeartbeatResponse.
 */
using System;

namespace garbenia.device.sdk
{
    public class HeartbeatRequest : RequestMessage
    {
        private const string COMMAND = "HBT";

        /// <summary>
        /// The payload is the local time from ToShortTimeString, whose format follows the current
        /// culture, so its text and length can differ between machines.
        /// </summary>
        public HeartbeatRequest()
        {
            this.Data = DateTime.Now.ToShortTimeString();
        }

        public HeartbeatRequest(Message source)
            : base(source)
        {
        }

        public static string CommandWord
        {
            get { return COMMAND; }
        }

        public static string ResponseWord
        {
            get { return HeartbeatResponse.CommandWord; }
        }

        public override string Command
        {
            get { return CommandWord; }
        }

        public override string ExpectedResponse
        {
            get { return ResponseWord; }
        }

        public override Message CreateResponseType(Message source)
        {
            return new HeartbeatResponse(source);
        }
    }
}
