/*
 * Message type for the EVT command word; the instance Command returns the static CommandWord, and
 * UdpEventNotification builds on this type.
 */
namespace garbenia.device.sdk {
    public class EventNotification : Message {
        private const string COMMAND = "EVT";

        public EventNotification() { }

        public EventNotification(Message source) : base(source) { }

        public static string CommandWord { get { return COMMAND; } }

        public override string Command {
			get { return CommandWord; }
		}
    }
}
