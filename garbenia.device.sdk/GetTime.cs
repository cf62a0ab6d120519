/*
 * Request with no data fields that asks the device for its time; the reply is parsed by wrapping
 * the received message in a TimeReport. FormatData and ParseData are not overridden here, so the
 * base class decides what data, if any, is sent.
 */
namespace garbenia.device.sdk
{
	public class GetTime : RequestMessage
	{
		private const string COMMAND = "GTI";

		public static string CommandWord
		{
			get
			{
				return GetTime.COMMAND;
			}
		} //CommandWord

		public static string ResponseWord
		{
			get
			{
				return TimeReport.CommandWord;
			}
		} //ResponseWord

		public override string Command
		{
			get
			{
				return GetTime.COMMAND;
			}
		} //Command

		public override string ExpectedResponse
		{
			get
			{
				return TimeReport.CommandWord;
			}
		} //ExpectedResponse

		public override Message CreateResponseType(Message source)
		{
			return new TimeReport(source);
		} //CreateResponseType

		public GetTime() { }
	} //class GetTime
} //namespace garbenia.device.sdk
