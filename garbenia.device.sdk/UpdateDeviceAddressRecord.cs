/*
 * Update request for one entry of the device address table, carrying a record status, a device ID
 * and a four-byte IP address after the base update fields. It can be built empty, parsed from a
 * Message, or copied from a DeviceAddressRecord read earlier, and the parse and format methods
 * share one field order.
 */
using System.Text;

namespace garbenia.device.sdk
{
	public class UpdateDeviceAddressRecord : UpdateRecord
	{
		public RecordStatus RecordStatus
		{
			get;
			set;
		} //RecordStatus

		public ushort DeviceID
		{
			get;
			set;
		} //DeviceID

		public readonly byte[] IPAddress = new byte[4];

		public UpdateDeviceAddressRecord()
		{
			this.TableID      = TableIndex.DeviceAddress;
			// The data after the base fields is 1 + 1 + 2 + 4 = 8 bytes: status, a pad byte, the
			// ID and the address.
			this.RecordLength = 8;
		} //UpdateDeviceAddressRecord

		public UpdateDeviceAddressRecord(Message source)
			: base(source) { }

		public UpdateDeviceAddressRecord(DeviceAddressRecord record)
			: base(record)
		{
			this.RecordStatus   = record.RecordStatus;
			this.DeviceID	    = record.DeviceID;
			for (int i = 0; i < this.IPAddress.Length; ++i)
			{
				// Copied element by element, so later changes to the source record's array do not
				// reach this one.
				this.IPAddress[i] = record.IPAddress[i];
			} //for
		} //UpdateDeviceAddressRecord

		protected override int ParseData(string unparsedData)
		{
			int offset = base.ParseData(unparsedData);

			this.RecordStatus = (RecordStatus)DataParser.ParseByte(unparsedData, ref offset);
			// Skips the byte that FormatData writes as zero, so that the ID is read at the right
			// offset.
			DataParser.ParseByte(unparsedData, ref offset);
			this.DeviceID     = DataParser.ParseUInt16(unparsedData, ref offset, true);
			for (int i = 0; i < this.IPAddress.Length; ++i)
			{
				this.IPAddress[i] = DataParser.ParseByte(unparsedData, ref offset);
			} //for

			return offset;
		} //ParseData

		protected override string FormatData()
		{
			StringBuilder str = new StringBuilder();

			str.Append(base.FormatData());
			str.Append(DataFormatter.FormatByte((byte)this.RecordStatus));
			str.Append(DataFormatter.FormatByte(0));
			str.Append(DataFormatter.FormatUInt16(this.DeviceID, true));
			for (int i = 0; i < this.IPAddress.Length; ++i)
			{
				str.Append(DataFormatter.FormatByte(this.IPAddress[i]));
			} //for

			return str.ToString();
		} //FormatData
	} //class UpdateDeviceAddressRecord
} //namespace garbenia.device.sdk
