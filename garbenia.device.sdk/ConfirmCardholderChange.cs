/*
 * Message type for the CFC command word, the reply the tests give to cardholder updates and
 * deletes; CommandWord gives the word without an instance.
 */
namespace garbenia.device.sdk {
    public class ConfirmCardholderChange : Message {
        private const string COMMAND = "CFC";

        public ConfirmCardholderChange() { }

        public ConfirmCardholderChange(Message source)
            : base(source) {
        }

        public static string CommandWord {
            get {
                return COMMAND;
            }
        }

        public override string Command {
            get {
                return COMMAND;
            }
        }
    }
}
