/*
 * Builds and reads the "SWU" request that sets a web user's name and password, which is answered
 * by an OK response. The data is the username followed by the password, each as a variable-length
 * string, and ParseData reads them from offset zero in that same order.
 */
using System;
using System.Text;

namespace garbenia.device.sdk {

	public class SetWebUser : RequestMessage {
		private const String COMMAND = "SWU";

		public static String CommandWord {
			get { return COMMAND; }
		}

		public static String ResponseWord {
			get { return OKResponse.CommandWord; }
		}

		public override String Command {
			get { return CommandWord; }
		}

		public override String ExpectedResponse {
			get { return OKResponse.CommandWord; }
		}

		private const Int32 MAX_USERNAME_LENGTH = 10;
		private const Int32 MAX_PASSWORD_LENGTH = 10;

		protected override String FormatData() {
			StringBuilder message = new StringBuilder();
			// Username must come first, because ParseData reads the two strings by position.
			message.Append(DataFormatter.FormatVariableString(Username));
			message.Append(DataFormatter.FormatVariableString(Password));

			return message.ToString();
		}

		protected override Int32 ParseData(String unparsedString) {
			Int32 currentOffset = 0;
			Username = DataParser.ParseVariableString(unparsedString, ref currentOffset);
			Password = DataParser.ParseVariableString(unparsedString, ref currentOffset);

			return currentOffset;
		}

		/// <summary>
		/// Ignores the source message and returns a new OKResponse.
		/// </summary>
		public override Message CreateResponseType(Message source) {
			return new OKResponse();
		}
        public String Username {
            get;
            set;
        }

        public String Password {
            get;
            set;
        }

        #region Constructors

        public SetWebUser()
            : base() {
        }

		#endregion
	}
}
