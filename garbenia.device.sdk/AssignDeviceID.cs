/*
 * Builds the request that assigns a device ID, sending a device type byte, a serial number and the
 * 16-bit ID in that order. The expected reply is the welcome message, so CreateResponseType wraps
 * the received message in a WelcomeResponse. FormatData and ParseData walk the same three fields
 * with one running offset, so changing the order in one needs the same change in the other.
 */
using System;
using System.Text;

namespace garbenia.device.sdk
{
	public class AssignDeviceID : RequestMessage
	{
		private const string COMMAND = "ADI";

		/// <summary>
		/// Backing field for SerialNumber, so that the setter can enforce its 48-bit limit.
		/// </summary>
		private ulong serialNumber;

		public ushort DeviceID
		{
		    get;
		    set;
		} //DeviceID

		public DeviceType DeviceType
		{
		    get;
		    set;
		} //DeviceType

		public ulong SerialNumber
		{
			get
			{
				return this.serialNumber;
			} //get

			set
			{
			    // Serial numbers are limited to 48 bits: 0xFFFFFFFFFFFF is accepted and
			    // 0x1000000000000 throws. ParseData assigns through this property, so a parsed
			    // value above the limit throws as well.
			    if (value > 0xFFFFFFFFFFFFUL)
			    {
				    throw new ArgumentOutOfRangeException();
			    }

			    this.serialNumber = value;
			} //set
		} //SerialNumber

		public static string CommandWord
		{
			get
			{
				return AssignDeviceID.COMMAND;
			}
		} //CommandWord

		public static string ResponseWord
		{
			get
			{
				return WelcomeResponse.CommandWord;
			}
		} //ResponseWord

		public override string Command
		{
			get
			{
				return AssignDeviceID.CommandWord;
			}
		} //Command

		public override string ExpectedResponse
		{
			get
			{
				return AssignDeviceID.ResponseWord;
			}
		} //ExpectedResponse

		public AssignDeviceID()
		{
		    // Default for new requests; callers can overwrite it before the request is formatted.
		    this.DeviceType = DeviceType.eIDC;
		}

		public AssignDeviceID(Message source)
			: base(source) { }

		public override Message CreateResponseType(Message source)
		{
			return new WelcomeResponse(source);
		} //CreateResponseType

		protected override string FormatData()
		{
			StringBuilder str = new StringBuilder();

			str.Append(DataFormatter.FormatByte((byte)this.DeviceType));
			str.Append(DataFormatter.FormatSerialNumber(this.SerialNumber, false));
			str.Append(DataFormatter.FormatUInt16(this.DeviceID, false));

			return str.ToString();
		} //FormatData

		protected override int ParseData(string unparsedString)
		{
			// The request data carries no base fields, so parsing starts at the first character.
			int offset = 0;

			this.DeviceType = (DeviceType)DataParser.ParseByte(unparsedString, ref offset);
			this.SerialNumber = DataParser.ParseSerialNumber(unparsedString, ref offset, false);
			this.DeviceID     = DataParser.ParseUInt16(unparsedString, ref offset, false);

			return offset;
		} //ParseData
	} //class AssignDeviceID
} //namespace garbenia.device.sdk
