/*
 * Update request for an output point, carrying subscriber and publisher point IDs, a mode, a delay
 * and a number after the base point update fields. The parameterless constructor sets the output
 * point type, default flags, a fixed record length and OutputMode.OnEnergize as the mode, while
 * the copy constructor fills the five fields from an OutputRecord. All five fields are 16 bits on
 * the wire, in the order ParseData reads them.
 */
using System;
using System.Text;

namespace garbenia.device.sdk
{
	public class UpdateOutputRecord : UpdatePointRecord
	{
		public ushort SubscriberPointID
		{
			get;
			set;
		} //SubscriberPointID

		public ushort PublisherPointID
		{
			get;
			set;
		} //PublisherPointID

		public OutputMode Mode
		{
			get;
			set;
		} //Mode

		public ushort Delay
		{
			get;
			set;
		} //Delay

		public ushort Number
		{
			get;
			set;
		} //Number
	
		public UpdateOutputRecord()
		{
			this.PointType = PointType.Output;
			this.Flags = IPOINT_FLAG_OUTPUT;
			this.RecordLength = RECORD_LENGTH;
			this.Mode = OutputMode.OnEnergize;
		} //UpdateOutputRecord

		public UpdateOutputRecord(Message source)
			: base(source) { }

		public UpdateOutputRecord(OutputRecord record)
			: base(record)
		{
			this.Delay              = record.Delay;
			this.Mode               = record.Mode;
			this.Number             = record.Number;
			this.PublisherPointID   = record.PublisherPointID;
			this.SubscriberPointID  = record.SubscriberPointID;
		} //UpdateOutputRecord

		protected override int ParseData(string unparsedData)
		{
			int i = base.ParseData(unparsedData);

			this.SubscriberPointID = DataParser.ParseUInt16(unparsedData, ref i, true);
			this.PublisherPointID  = DataParser.ParseUInt16(unparsedData, ref i, true);
			// Mode is stored in 16 bits; a value outside OutputMode still casts without error.
			this.Mode              = (OutputMode)DataParser.ParseUInt16(unparsedData, ref i, true);
			this.Delay             = DataParser.ParseUInt16(unparsedData, ref i, true);
			this.Number            = DataParser.ParseUInt16(unparsedData, ref i, true);

			return i;
		} //ParseData

		protected override string FormatData()
		{
			var str = new StringBuilder();

			str.Append(base.FormatData());
			str.Append(DataFormatter.FormatUInt16(this.SubscriberPointID, true));
			str.Append(DataFormatter.FormatUInt16(this.PublisherPointID, true));
			str.Append(DataFormatter.FormatUInt16((ushort)this.Mode, true));
			str.Append(DataFormatter.FormatUInt16(this.Delay, true));
			str.Append(DataFormatter.FormatUInt16(this.Number, true));

			return str.ToString();
		} //FormatData

		/// <summary>
		/// Record length assigned only by the parameterless constructor.
		/// </summary>
		private const byte RECORD_LENGTH = 28;
		private const PointFlagMasks IPOINT_FLAG_OUTPUT = PointFlagMasks.IPOINT_FLAG_INITIAL_FORCE_EVENT_EN
														| PointFlagMasks.IPOINT_FLAG_POINT_ENABLED
														| PointFlagMasks.IPOINT_FLAG_INITIAL_POINT_FORCE_EVENT; //used as the default for Flags	
	} //class UpdateOutputRecord
} //namespace garbenia.device.sdk
