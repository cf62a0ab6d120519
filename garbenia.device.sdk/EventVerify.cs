/*
 * Request carrying a single 16-bit event ID, answered by an OK reply.
 */
namespace garbenia.device.sdk
{
	public class EventVerify : RequestMessage
	{
		private const string COMMAND = "EVV";

		public static string CommandWord
		{
			get
			{
				return EventVerify.COMMAND;
			}
		} //CommandWord

		public static string ResponseWord
		{
			get
			{
				return OKResponse.CommandWord;
			}
		} //ResponseWord

		public override string Command
		{
			get
			{
				return EventVerify.CommandWord;
			}
		} //Command

		public override string ExpectedResponse
		{
			get
			{
				return EventVerify.ResponseWord;
			}
		} //ExpectedResponse

		public ushort EventID
		{
			get;
			set;
		} //EventID

		protected override string FormatData()
		{
			// The whole data section is the event ID, matching ParseData, which reads it from
			// offset zero.
			return DataFormatter.FormatUInt16(this.EventID, false);
		} //FormatData

		protected override int ParseData(string unparsedString)
		{
			int offset = 0;

			this.EventID = DataParser.ParseUInt16(unparsedString, ref offset, false);

			return offset;
		} //ParseData

		public override Message CreateResponseType(Message source)
		{
			// Builds a new OKResponse without reading the received message.
			return new OKResponse();
		} //CreateResponseType

		public EventVerify() { }
	} //class EventVerify
} //namespace garbenia.device.sdk
