/*
 * Represents the welcome reply a device sends, carrying its ID, type, a signature, a web flag, its
 * serial number and up to two board descriptions. ParseData reads the fields from offset zero and
 * FormatData writes them in the same order, with five bytes per board. There is room for only two
 * boards, but BoardCount can be larger, so both methods still step over every counted board to
 * keep the layout in step.
 */
using System.Text;

namespace garbenia.device.sdk
{
	public class WelcomeResponse : Message
	{
		public static string CommandWord
		{
			get
			{
				return WelcomeResponse.COMMAND;
			}
		} //CommandWord

		public override string Command
		{
			get
			{
				return WelcomeResponse.COMMAND;
			}
		} //Command

		public ushort DeviceID
		{
			get;
			set;
		} //DeviceID

		public ulong SerialNumber
		{
			get;
			set;
		} //SerialNumber

		public DeviceType DeviceType
		{
			get;
			set;
		} //DeviceType

		public ushort Signature
		{
			get;
			set;
		} //Signature

		public bool WebEnabled
		{
			get;
			set;
		} //WebEnabled

		public byte BoardCount
		{
			get;
			set;
		} //BoardCount

		/// <summary>
		/// Only two slots; the parameterless constructor fills both with default BoardInformation
		/// objects.
		/// </summary>
		public readonly BoardInformation[] Boards = new BoardInformation[2];

		public WelcomeResponse()
		{
			for (int i = 0; i < this.Boards.Length; ++i)
			{
				this.Boards[i] = new BoardInformation();
			} //for
		} //WelcomeResponse

		public WelcomeResponse(Message source)
			: base(source) { }

		protected override int ParseData(string unparsedData)
		{
			int offset = 0;

			this.DeviceID    = DataParser.ParseUInt16(unparsedData, ref offset, false);
			this.DeviceType  = (DeviceType)DataParser.ParseByte(unparsedData, ref offset);
			this.Signature   = DataParser.ParseUInt16(unparsedData, ref offset, false);
			// Any nonzero byte reads as true; FormatData writes 1 or 0.
			this.WebEnabled  = (DataParser.ParseByte(unparsedData, ref offset) != 0);
			this.SerialNumber = DataParser.ParseSerialNumber(unparsedData, ref offset, false);
			this.BoardCount  = DataParser.ParseByte(unparsedData, ref offset);
			// Example: with BoardCount 3, boards 0 and 1 are parsed into new objects and the third
			// board's five bytes are read and dropped, leaving the offset after all 15 board
			// bytes.
			for (int i = 0; i < this.BoardCount; ++i)
			{
			    if (i < this.Boards.Length)
			    {
				    this.Boards[i] = new BoardInformation();
				    this.Boards[i].BoardType           = (BoardType)DataParser.ParseByte(unparsedData, ref offset);
				    this.Boards[i].BoardRevisionMajor  = DataParser.ParseByte(unparsedData, ref offset);
				    this.Boards[i].BoardRevisionMinor  = DataParser.ParseByte(unparsedData, ref offset);
				    this.Boards[i].FirmwareRevisionMajor = DataParser.ParseByte(unparsedData, ref offset);
				    this.Boards[i].FirmwareRevisionMinor = DataParser.ParseByte(unparsedData, ref offset);
			    } //if
			    else
			    {
				    // Reads and drops the five bytes of a board that has no slot, so that any data
				    // after it starts at the right offset.
				    DataParser.ParseByte(unparsedData, ref offset);
				    DataParser.ParseByte(unparsedData, ref offset);
				    DataParser.ParseByte(unparsedData, ref offset);
				    DataParser.ParseByte(unparsedData, ref offset);
				    DataParser.ParseByte(unparsedData, ref offset);
			    } //else
			} //for

			return offset;
		} //ParseData

		protected override string FormatData()
		{
			StringBuilder str = new StringBuilder();

			str.Append(DataFormatter.FormatUInt16(this.DeviceID, false));
			str.Append(DataFormatter.FormatByte((byte)this.DeviceType));
			str.Append(DataFormatter.FormatUInt16(this.Signature, false));
			str.Append(DataFormatter.FormatByte((byte)(this.WebEnabled ? 1 : 0)));
			str.Append(DataFormatter.FormatSerialNumber(this.SerialNumber, false));
			str.Append(DataFormatter.FormatByte(this.BoardCount));
			// Writes exactly BoardCount boards so that the output length matches the count byte;
			// boards beyond the two slots are written from default BoardInformation values.
			for (int i = 0; i < this.BoardCount; ++i)
			{
			    if (i < this.Boards.Length)
			    {
				    str.Append(DataFormatter.FormatByte((byte)this.Boards[i].BoardType));
				    str.Append(DataFormatter.FormatByte(this.Boards[i].BoardRevisionMajor));
				    str.Append(DataFormatter.FormatByte(this.Boards[i].BoardRevisionMinor));
				    str.Append(DataFormatter.FormatByte(this.Boards[i].FirmwareRevisionMajor));
				    str.Append(DataFormatter.FormatByte(this.Boards[i].FirmwareRevisionMinor));
			    } //if
			    else
			    {
				    BoardInformation garbage = new BoardInformation();
				    str.Append(DataFormatter.FormatByte((byte)garbage.BoardType));
				    str.Append(DataFormatter.FormatByte(garbage.BoardRevisionMajor));
				    str.Append(DataFormatter.FormatByte(garbage.BoardRevisionMinor));
				    str.Append(DataFormatter.FormatByte(garbage.FirmwareRevisionMajor));
				    str.Append(DataFormatter.FormatByte(garbage.FirmwareRevisionMinor));
			    } //else
			} //for

			return str.ToString();
		} //FormatData

		/// <summary>
		/// The reply's command word, also returned by CommandWord and used by AssignDeviceID as its
		/// expected response.
		/// </summary>
		public const string COMMAND = "HI!";
	} //class WelcomeResponse
} //namespace garbenia.device.sdk
