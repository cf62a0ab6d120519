/*
 * Update request for an equipment service point: after the base point update fields it carries
 * seven 16-bit publisher and subscriber numbers and four schedule bytes. New instances get the
 * service flag set and the equipment service point type. The copy constructor takes each of these
 * fields from an EquipmentServiceRecord, so a record read from the device can be changed and sent
 * back. ParseData and FormatData walk the fields in one fixed order from the offset the base
 * leaves.
 */
using System;
using System.Text;

namespace garbenia.device.sdk
{
	public class UpdateEquipmentServiceRecord : UpdatePointRecord
	{
		/// <summary>
		/// Four schedule bytes; the array length drives both loops and the copy, so a source record
		/// with fewer than four schedule entries makes the copy throw.
		/// </summary>
		public readonly byte[] Schedules = new byte[4];

		public UpdateEquipmentServiceRecord()
		{
			this.Flags     = IPOINT_FLAG_SERVICE;
			this.PointType = PointType.EquipmentService;
		} //UpdateEquipmentServiceRecord

		public UpdateEquipmentServiceRecord(Message source)
			: base(source) { }

		public UpdateEquipmentServiceRecord(EquipmentServiceRecord record)
			: base(record)
		{
			this.ConditionPublisher = record.ConditionPublisher;
			this.InputPublisher     = record.InputPublisher;
			this.OutputSubscriber   = record.OutputSubscriber;
			this.ResetPublisher     = record.ResetPublisher;
			this.StatusSubscriber   = record.StatusSubscriber;
			this.TriggerPublisher   = record.TriggerPublisher;
			this.WarningSubscriber  = record.WarningSubscriber;

			for (int i = 0; i < this.Schedules.Length; ++i)
			{
				this.Schedules[i] = record.Schedules[i];
			} //for
		} //UpdateEquipmentServiceRecord

		public ushort StatusSubscriber
		{
			get;
			set;
		} //StatusSubscriber

		public ushort OutputSubscriber
		{
			get;
			set;
		} //OutputSubscriber

		public ushort TriggerPublisher
		{
			get;
			set;
		} //TriggerPublisher

		public ushort ConditionPublisher
		{
			get;
			set;
		} //ConditionPublisher

		public ushort ResetPublisher
		{
			get;
			set;
		} //ResetPublisher

		public ushort InputPublisher
		{
			get;
			set;
		} //InputPublisher

		public ushort WarningSubscriber
		{
			get;
			set;
		} //WarningSubscriber

		/// <summary>
		/// Default Flags, applied only by the parameterless constructor.
		/// </summary>
		private const PointFlagMasks IPOINT_FLAG_SERVICE = PointFlagMasks.IPOINT_FLAG_INITIAL_TICK_EN
														| PointFlagMasks.IPOINT_FLAG_INITIAL_SCHED_EN
														| PointFlagMasks.IPOINT_FLAG_INITIAL_POLL_EVENT_EN
														| PointFlagMasks.IPOINT_FLAG_POINT_ENABLED; //default for Flags

		protected override int ParseData(string unparsedData)
		{
			int i = base.ParseData(unparsedData);

			// Wire order is Status, Input, Output, Warning, Trigger, Condition, Reset, then the
			// schedules. It differs from both the property declaration order and the copy order,
			// so edits must follow this sequence.
			this.StatusSubscriber  = DataParser.ParseUInt16(unparsedData, ref i, true);
			this.InputPublisher    = DataParser.ParseUInt16(unparsedData, ref i, true);
			this.OutputSubscriber  = DataParser.ParseUInt16(unparsedData, ref i, true);
			this.WarningSubscriber = DataParser.ParseUInt16(unparsedData, ref i, true);
			this.TriggerPublisher  = DataParser.ParseUInt16(unparsedData, ref i, true);
			this.ConditionPublisher= DataParser.ParseUInt16(unparsedData, ref i, true);
			this.ResetPublisher    = DataParser.ParseUInt16(unparsedData, ref i, true);
			for (int s = 0; s < this.Schedules.Length; ++s)
			{
				this.Schedules[s] = DataParser.ParseByte(unparsedData, ref i);
			} //for

			return i;
		} //ParseData

		protected override string FormatData()
		{
			StringBuilder str = new StringBuilder();

			str.Append(base.FormatData());
			// Must match ParseData field for field; swapping two fields shifts every later value.
			str.Append(DataFormatter.FormatUInt16(this.StatusSubscriber, true));
			str.Append(DataFormatter.FormatUInt16(this.InputPublisher, true));
			str.Append(DataFormatter.FormatUInt16(this.OutputSubscriber, true));
			str.Append(DataFormatter.FormatUInt16(this.WarningSubscriber, true));
			str.Append(DataFormatter.FormatUInt16(this.TriggerPublisher,  true));
			str.Append(DataFormatter.FormatUInt16(this.ConditionPublisher, true));
			str.Append(DataFormatter.FormatUInt16(this.ResetPublisher, true));
			for (int i = 0; i < this.Schedules.Length; ++i)
			{
				str.Append(DataFormatter.FormatByte(this.Schedules[i]));
			} //for

			return str.ToString();
		} //FormatData
	} //class UpdateEquipmentServiceRecord
} //namespace garbenia.device.sdk
