/*
 * Request with no data fields that asks the device to clear its schedule table and expects an OK
 * reply, which is rebuilt from the raw bytes of the received message.
 */
namespace garbenia.device.sdk
{
	public class ClearScheduleTable : RequestMessage
	{
		public static string CommandWord
		{
			get
			{
				return ClearScheduleTable.COMMAND;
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
				return ClearScheduleTable.COMMAND;
			}
		} //Command

		public override string ExpectedResponse
		{
			get
			{
				return OKResponse.CommandWord;
			}
		} //ExpectedResponse

		public ClearScheduleTable() { }

		public ClearScheduleTable(Message source)
			: base(source) { }

		public override Message CreateResponseType(Message source)
		{
			// Hands the received raw bytes, not the Message itself, to the OKResponse constructor.
			return new OKResponse(source.RawBytes);
		} //CreateResponseType

		private const string COMMAND = "CLS";
	} //class ClearScheduleTable
}
