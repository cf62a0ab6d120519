/*
 * Describes one point record that adds a single 16-bit subscriber number after the common point
 * fields, and converts it to and from the text wire form by extending the base formatter and
 * parser. The class is marked obsolete, so any use of it raises a compiler warning.
 */
using System;
using System.Text;

namespace garbenia.device.sdk
{
	[Obsolete("This point type does not exist.")]
	public class AntiPassbackSubscriberRecord : PointRecord
	{
		/// <summary>
		/// Default flag set applied only by the parameterless constructor; records built from a
		/// Message do not receive it here.
		/// </summary>
		private const PointFlagMasks IPOINT_FLAG_SERVICE = PointFlagMasks.IPOINT_FLAG_INITIAL_TICK_EN
		                                                 | PointFlagMasks.IPOINT_FLAG_INITIAL_FORCE_EVENT_EN
														 | PointFlagMasks.IPOINT_FLAG_POINT_ENABLED
														 | PointFlagMasks.IPOINT_FLAG_INITIAL_POINT_FORCE_EVENT; //default for Flags	

		public ushort DeviceSubscriber
		{
			get;
			set;
		} //DeviceSubscriber

		public AntiPassbackSubscriberRecord()
		{
			this.Flags = IPOINT_FLAG_SERVICE;
		} //AntiPassbackSubscriberRecord

		public AntiPassbackSubscriberRecord(Message source)
			: base(source) { }

		protected override string FormatData()
		{
			StringBuilder str = new StringBuilder();

			str.Append(base.FormatData());
			str.Append(DataFormatter.FormatUInt16(this.DeviceSubscriber, true));

			return str.ToString();
		} //FormatData

		protected override int ParseData(string unparsedString)
		{
			int offset = base.ParseData(unparsedString);

			// Reads at the offset where the base fields ended, so this field must stay in the same
			// position as the one FormatData appends after the base text.
			this.DeviceSubscriber = DataParser.ParseUInt16(unparsedString, ref offset, true);

			return offset;
		} //ParseData
	} //class AntiPassbackSubscriberRecord
} //namespace garbenia.device.sdk
