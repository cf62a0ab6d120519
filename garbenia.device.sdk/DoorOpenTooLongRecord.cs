/*
 * Point record for the door-open-too-long point, holding a mode and five 16-bit values that follow
 * the common point fields. ParseData continues from the offset the base parser returns, and
 * FormatData appends to the base text, so the six fields always sit after the shared header in the
 * same order in both directions.
 */
using System.Text;

namespace garbenia.device.sdk
{
	public class DoorOpenTooLongRecord : PointRecord
	{
		public DoorOpenTooLongMode Mode
		{
			get;
			set;
		} //Mode

		public ushort ServicePublisher
		{
			get;
			set;
		} //ServicePublisher

		public ushort Publisher
		{
			get;
			set;
		} //Publisher

		public ushort Subscriber
		{
			get;
			set;
		} //Subscriber

		public ushort Delay
		{
			get;
			set;
		} //Delay

		public ushort WarningDelay
		{
			get;
			set;
		} //WarningDelay

		public DoorOpenTooLongRecord() { }

		public DoorOpenTooLongRecord(Message source)
			: base(source) { }

		protected override int ParseData(string unparsedData)
		{
			int offset = base.ParseData(unparsedData);

			// Mode travels as a 16-bit value; a number not declared in DoorOpenTooLongMode is
			// still stored, because C# enum casts do not check range.
			this.Mode           = (DoorOpenTooLongMode)DataParser.ParseUInt16(unparsedData, ref offset, true);
			this.ServicePublisher   = DataParser.ParseUInt16(unparsedData, ref offset, true);
			this.Publisher      = DataParser.ParseUInt16(unparsedData, ref offset, true);
			this.Subscriber     = DataParser.ParseUInt16(unparsedData, ref offset, true);
			this.Delay          = DataParser.ParseUInt16(unparsedData, ref offset, true);
			this.WarningDelay   = DataParser.ParseUInt16(unparsedData, ref offset, true);
			return offset;
		} //ParseData

		protected override string FormatData()
		{
			StringBuilder str = new StringBuilder();

			str.Append(base.FormatData());
			// The order here must match ParseData: Mode, ServicePublisher, Publisher, Subscriber,
			// Delay, WarningDelay.
			str.Append(DataFormatter.FormatUInt16((ushort)this.Mode, true));
			str.Append(DataFormatter.FormatUInt16(this.ServicePublisher, true));
			str.Append(DataFormatter.FormatUInt16(this.Publisher, true));
			str.Append(DataFormatter.FormatUInt16(this.Subscriber, true));
			str.Append(DataFormatter.FormatUInt16(this.Delay, true));
			str.Append(DataFormatter.FormatUInt16(this.WarningDelay, true));

			return str.ToString();
		} //FormatData
	} //class DoorOpenTooLongRecord
} //namespace garbenia.device.sdk
