/*
 * Point record for an elevator service point: after the common point fields it carries five 16-bit
 * publisher and subscriber numbers and four schedule bytes. The parameterless constructor stamps
 * the point type, while the Message constructor leaves the values to the base. The wire order is
 * set by ParseData and FormatData, not by the order in which the properties are declared.
 */
using System.Text;

namespace garbenia.device.sdk
{
	public class ElevatorServiceRecord : PointRecord
	{
		/// <summary>
		/// Fixed at four entries; the array reference cannot be replaced, only its contents, and
		/// its length sets how many schedule bytes are read and written.
		/// </summary>
		public readonly byte[] Schedules = new byte[4];

		public ElevatorServiceRecord()
		{
			this.PointType = PointType.ElevatorService;
		} //ElevatorServiceRecord

		public ElevatorServiceRecord(Message source)
			: base(source) { }

		protected override int ParseData(string unparsedData)
		{
			int offset = base.ParseData(unparsedData);

			// Wire order is Status, Output, Trigger, Condition, Reset, then the schedules, with
			// each value read at the offset left by the previous call.
			this.StatusSubscriber = DataParser.ParseUInt16(unparsedData, ref offset, true);
			this.OutputSubscriber = DataParser.ParseUInt16(unparsedData, ref offset, true);
			this.TriggerPublisher = DataParser.ParseUInt16(unparsedData, ref offset, true);
			this.ConditionPublisher = DataParser.ParseUInt16(unparsedData, ref offset, true);
			this.ResetPublisher = DataParser.ParseUInt16(unparsedData, ref offset, true);
			for (int s = 0; s < this.Schedules.Length; ++s)
			{
				this.Schedules[s] = DataParser.ParseByte(unparsedData, ref offset);
			} //for

			return offset;
		} //ParseData

		protected override string FormatData()
		{
			StringBuilder str = new StringBuilder();

			str.Append(base.FormatData());
			str.Append(DataFormatter.FormatUInt16(this.StatusSubscriber, true));
			str.Append(DataFormatter.FormatUInt16(this.OutputSubscriber, true));
			str.Append(DataFormatter.FormatUInt16(this.TriggerPublisher, true));
			str.Append(DataFormatter.FormatUInt16(this.ConditionPublisher, true));
			str.Append(DataFormatter.FormatUInt16(this.ResetPublisher, true));
			for (int i = 0; i < this.Schedules.Length; ++i)
			{
				str.Append(DataFormatter.FormatByte(this.Schedules[i]));
			} //for

			return str.ToString();
		} //FormatData

		public ushort ResetPublisher
		{
			get;
			set;
		} //ResetPublisher

		public ushort ConditionPublisher
		{
			get;
			set;
		} //ConditionPublisher

		public ushort TriggerPublisher
		{
			get;
			set;
		} //TriggerPublisher

		public ushort OutputSubscriber
		{
			get;
			set;
		} //OutputSubscriber

		public ushort StatusSubscriber
		{
			get;
			set;
		} //StatusSubscriber
	} //class ElevatorServiceRecord
} //namespace garbenia.device.sdk
