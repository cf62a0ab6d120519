/*
 * Builds and reads the "SNI" request that sets the device's network settings, which is answered by
 * an OK response. The data is a DHCP flag byte, three four-byte addresses (gateway, subnet mask,
 * IP address) and three UInt16 ports, in the order FormatData writes them and ParseData reads
 * them. Addresses go through private helpers that always produce or consume exactly four bytes.
 * The Int32 port properties are marked obsolete and forward to the ushort ones.
 */
using System;
using System.Text;


namespace garbenia.device.sdk {

	public class SetNetworkInformation : RequestMessage {
		private const String COMMAND = "SNI";

		/// <summary>
		/// The address arrays start as four zero bytes, so FormatData has something to write even
		/// if they are never set.
		/// </summary>
		public SetNetworkInformation() {
			Gateway = new Byte[ADDRESS_BYTES];
			IPAddress = new Byte[ADDRESS_BYTES];
			SubnetMask = new Byte[ADDRESS_BYTES];
			DisconnectAfter = true;
		}

		public SetNetworkInformation(Message source)
			: base(source) {
			DisconnectAfter = true;
		}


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
			get { return ResponseWord; }
		}

		public override Message CreateResponseType(Message source) {
			// The source message is not used; a new OKResponse is returned each time.
			return new OKResponse();
		}

        public Boolean DHCPEnabled {
            get;
            set;
        }

        public Byte[] Gateway {
            get;
            set;
        }

        public Byte[] SubnetMask {
            get;
            set;
        }
        
        public Byte[] IPAddress {
            get;
            set;
        }

        [Obsolete("Use TcpServerPort")]
        public Int32 TCPPort {
            get { return TcpServerPort; }
            // Convert.ToUInt16 throws OverflowException for values outside 0 to 65535, for example
            // 70000 or -1.
            set { TcpServerPort = Convert.ToUInt16(value); }
        }

        [Obsolete("Use UdpServerPort")]
        public Int32 UDPPort {
            get { return UdpServerPort; }
            set { UdpServerPort = Convert.ToUInt16(value); }
        }

        [Obsolete("Use UdpClientPort")]
        public Int32 ClientUDPPort {
            get { return UdpClientPort; }
            set { UdpClientPort = Convert.ToUInt16(value); }
        }

        public ushort TcpServerPort 
        {
            get;
            set;
        }

        public ushort UdpServerPort 
        {
            get;
            set;
        }

        public ushort UdpClientPort
        {
            get;
            set;
        }

        #region Message Overrides

        protected override Int32 ParseData(String unparsedString) {
			Int32 currentOffset = 0;
			// Any nonzero byte counts as enabled; FormatData always writes 1 or 0.
			DHCPEnabled = (DataParser.ParseByte(unparsedString, ref currentOffset) != 0);
			Gateway = ParseAddress(unparsedString, ref currentOffset);
			SubnetMask = ParseAddress(unparsedString, ref currentOffset);
			IPAddress = ParseAddress(unparsedString, ref currentOffset);
			TcpServerPort = DataParser.ParseUInt16(unparsedString, ref currentOffset, false);
			UdpServerPort = DataParser.ParseUInt16(unparsedString, ref currentOffset, false);
			UdpClientPort = DataParser.ParseUInt16(unparsedString, ref currentOffset, false);
            
            // The value returned is whatever base.ParseData gives for the whole string, not the
            // local currentOffset.
            return base.ParseData(unparsedString);
		}

		protected override String FormatData() {
			StringBuilder message = new StringBuilder();
			message.Append(DataFormatter.FormatByte((byte) (DHCPEnabled ? 1 : 0)));
			message.Append(FormatAddress(Gateway));
			message.Append(FormatAddress(SubnetMask));
			message.Append(FormatAddress(IPAddress));
			message.Append(DataFormatter.FormatUInt16(TcpServerPort, false));
			message.Append(DataFormatter.FormatUInt16(UdpServerPort, false));
			message.Append(DataFormatter.FormatUInt16(UdpClientPort, false));

			return message.ToString();
		}
		
		/// <summary>
		/// Always emits exactly four bytes: a shorter array is padded with zeros, so {10, 0, 5}
		/// becomes 10, 0, 5, 0, and any bytes past the fourth are dropped.
		/// </summary>
		private static String FormatAddress(Byte[] address) {
			String formattedAddress = "";
			for (Int32 i = 0; i < ADDRESS_BYTES; i++) {
				if (address.Length > i) {
					formattedAddress += DataFormatter.FormatByte(address[i]);
				}
				else {
					formattedAddress += DataFormatter.FormatByte(0);
				}
			}

			return formattedAddress;
		}

		/// <summary>
		/// Returns a new four-byte array on each call, so parsing replaces the property arrays
		/// rather than filling the existing ones.
		/// </summary>
		private static Byte[] ParseAddress(String message, ref Int32 offset) {
			Byte[] answer = new Byte[ADDRESS_BYTES];
			for (Int32 i = 0; i < ADDRESS_BYTES; i++) {
				answer[i] = DataParser.ParseByte(message, ref offset);
			}

			return answer;
		}
		#endregion
		#region Constants

		private const Int32 ADDRESS_BYTES = 4;
		#endregion
	}
}
