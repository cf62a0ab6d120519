/*
 * Request that makes the device act as if a trigger had fired, sending the trigger ID, an
 * activation delay, site and card codes and a direction, and expecting an OK reply. FormatData and
 * ParseData share one field order starting at offset zero, with no base fields before them.
 */
using System.Text;

namespace garbenia.device.sdk
{
	public class SimulateTrigger : RequestMessage
	{
		/// <summary>
		/// Sent as a single byte, so any value must stay within 0 to 255.
		/// </summary>
		public enum SimulatedDirection : byte
		{
			OUT = 0,
			IN = 1
		} //enum SimulatedDirection

		private const string COMMAND = "SMT";

		public static string CommandWord
		{
			get
			{
				return SimulateTrigger.COMMAND;
			}
		} //CommandWord

		public static string ResponseWord
		{
			get
			{
				return OKResponse.CommandWord;
			}
		} //ResponseWord

		public ushort TriggerID
		{
			get;
			set;
		} //TriggerID

		public ushort ActivationDelay
		{
			get;
			set;
		} //ActivationDelay

		public uint SiteCode
		{
			get;
			set;
		} //SiteCode

		public uint CardCode
		{
			get;
			set;
		} //CardCode

		public SimulatedDirection Direction
		{
			get;
			set;
		} //Direction

		public override string Command
		{
			get
			{
				return SimulateTrigger.CommandWord;
			}
		} //Command

		public override string ExpectedResponse
		{
			get
			{
				return SimulateTrigger.ResponseWord;
			}
		} //ExpectedResponse

		public SimulateTrigger() { }

		protected override int ParseData(string unparsedString)
		{
			int offset = 0;

			this.TriggerID       = DataParser.ParseUInt16(unparsedString, ref offset, false);
			this.ActivationDelay = DataParser.ParseUInt16(unparsedString, ref offset, false);
			this.SiteCode        = DataParser.ParseUInt32(unparsedString, ref offset, false);
			this.CardCode        = DataParser.ParseUInt32(unparsedString, ref offset, false);
			// A byte other than 0 or 1 still casts to SimulatedDirection without error, which
			// gives an undeclared enum value.
			this.Direction       = (SimulatedDirection)DataParser.ParseByte(unparsedString, ref offset);

			return offset;
		} //ParseData

		protected override string FormatData()
		{
			StringBuilder str = new StringBuilder();

			// Layout is two 16-bit fields, two 32-bit fields, then the direction byte, the same
			// order in which ParseData reads them.
			str.Append(DataFormatter.FormatUInt16(this.TriggerID, false));
			str.Append(DataFormatter.FormatUInt16(this.ActivationDelay, false));
			str.Append(DataFormatter.FormatUInt32(this.SiteCode, false));
			str.Append(DataFormatter.FormatUInt32(this.CardCode, false));
			str.Append(DataFormatter.FormatByte((byte)this.Direction));

			return str.ToString();
		} //FormatData

		public override Message CreateResponseType(Message source)
		{
			// Builds a new OKResponse without reading the received message.
			return new OKResponse();
		} //CreateResponseType
	} //class SimulateTrigger
} //namespace garbenia.device.sdk
