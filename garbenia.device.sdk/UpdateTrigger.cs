/*
 * Update request for a trigger point: after the base point update fields come nine 16-bit values
 * covering the initial publisher, the mode and the validation, pre-activation, activation and
 * termination stages, followed by four schedule bytes. New instances default to pulse mode, an
 * activation time of 40, a record length of 66, the trigger point type and the trigger flag set.
 * The copy constructor carries every field over from a TriggerRecord, and ParseData and FormatData
 * share one fixed order.
 */
using System;
using System.Text;

namespace garbenia.device.sdk
{
	public class UpdateTrigger : UpdatePointRecord
	{
		public ushort InitialPublisher
		{
			get;
			set;
		} //InitialPublisher

		public TriggerMode Mode
		{
			get;
			set;
		} //Mode

		public ushort ValidationDelay
		{
			get;
			set;
		} //ValidationDelay

		public ushort ValidationSubscriber
		{
			get;
			set;
		} //ValidationSubscriber

		public ushort PreActivationDelay
		{
			get;
			set;
		} //PreActivationDelay

		public ushort PreActivationSubscriber
		{
			get;
			set;
		} //PreActivationSubscriber

		public ushort ActivationTime
		{
			get;
			set;
		} //ActivationTime

		public ushort TerminationDelay
		{
			get;
			set;
		} //TerminationDelay

		public ushort TerminationSubscriber
		{
			get;
			set;
		} //TerminationSubscriber

		/// <summary>
		/// Four schedule bytes, copied, parsed and formatted by index; the copy constructor needs a
		/// source record with at least four.
		/// </summary>
		public readonly byte[] Schedules = new byte[4];

		public UpdateTrigger()
		{
			// These defaults apply only to new instances; parsed and copied records take their own
			// values.
			this.ActivationTime = 40;
			this.Mode           = TriggerMode.Pulse;
			this.RecordLength   = 66;
			this.PointType      = PointType.Trigger;
			this.Flags = IPOINT_FLAG_TRIGGER;
		} //UpdateTrigger

		public UpdateTrigger(Message source)
			: base(source) { }

		public UpdateTrigger(TriggerRecord record)
			: base(record)
		{
			this.ActivationTime         = record.ActivationTime;
			this.InitialPublisher       = record.InitialPublisher;
			this.Mode                   = record.Mode;
			this.PreActivationDelay     = record.PreActivationDelay;
			this.PreActivationSubscriber= record.PreActivationSubscriber;
			this.TerminationDelay       = record.TerminationDelay;
			this.TerminationSubscriber  = record.TerminationSubscriber;
			this.ValidationDelay        = record.ValidationDelay;
			this.ValidationSubscriber   = record.ValidationSubscriber;
			for (int i = 0; i < this.Schedules.Length; ++i)
			{
				this.Schedules[i] = record.Schedules[i];
			} //for
		} //UpdateTrigger

		/// <summary>
		/// Default Flags, applied only by the parameterless constructor.
		/// </summary>
		private const PointFlagMasks IPOINT_FLAG_TRIGGER = PointFlagMasks.IPOINT_FLAG_INITIAL_SCHED_EN
														| PointFlagMasks.IPOINT_FLAG_INITIAL_FORCE_EVENT_EN
														| PointFlagMasks.IPOINT_FLAG_POINT_ENABLED
														| PointFlagMasks.IPOINT_FLAG_INITIAL_POINT_FORCE_EVENT; //used as the default for Flags	

		protected override int ParseData(string unparsedData)
		{
			int i = base.ParseData(unparsedData);

			this.InitialPublisher        = DataParser.ParseUInt16(unparsedData, ref i, true);
			// Mode is carried as 16 bits; any value, declared or not, casts into TriggerMode.
			this.Mode                    = (TriggerMode)DataParser.ParseUInt16(unparsedData, ref i, true);
			this.ValidationDelay         = DataParser.ParseUInt16(unparsedData, ref i, true);
			this.ValidationSubscriber    = DataParser.ParseUInt16(unparsedData, ref i, true);
			this.PreActivationDelay      = DataParser.ParseUInt16(unparsedData, ref i, true);
			this.PreActivationSubscriber = DataParser.ParseUInt16(unparsedData, ref i, true);
			this.ActivationTime          = DataParser.ParseUInt16(unparsedData, ref i, true);
			this.TerminationDelay        = DataParser.ParseUInt16(unparsedData, ref i, true);
			this.TerminationSubscriber   = DataParser.ParseUInt16(unparsedData, ref i, true);
			for (int s = 0; s < this.Schedules.Length; ++s)
			{
				this.Schedules[s] = DataParser.ParseByte(unparsedData, ref i);
			} //for

			return i;
		} //ParseData

		protected override string FormatData()
		{
			// 200 is only an initial capacity; the builder grows if the text is longer.
			StringBuilder str = new StringBuilder(200);

			str.Append(base.FormatData());
			// Order: InitialPublisher, Mode, ValidationDelay, ValidationSubscriber,
			// PreActivationDelay, PreActivationSubscriber, ActivationTime, TerminationDelay,
			// TerminationSubscriber, then the schedules, the same as ParseData.
			str.Append(DataFormatter.FormatUInt16(this.InitialPublisher, true));
			str.Append(DataFormatter.FormatUInt16((ushort)this.Mode, true));
			str.Append(DataFormatter.FormatUInt16(this.ValidationDelay, true));
			str.Append(DataFormatter.FormatUInt16(this.ValidationSubscriber, true));
			str.Append(DataFormatter.FormatUInt16(this.PreActivationDelay, true));
			str.Append(DataFormatter.FormatUInt16(this.PreActivationSubscriber, true));
			str.Append(DataFormatter.FormatUInt16(this.ActivationTime, true));
			str.Append(DataFormatter.FormatUInt16(this.TerminationDelay, true));
			str.Append(DataFormatter.FormatUInt16(this.TerminationSubscriber, true));
 
			for (int i = 0; i < this.Schedules.Length; ++i)
			{
				str.Append(DataFormatter.FormatByte(this.Schedules[i]));
			} //for

			return str.ToString();
		} //FormatData
	} //class UpdateTrigger
} //namespace garbenia.device.sdk
