/*
 * Record request fixed to the device address table; its reply is wrapped in a DeviceAddressRecord.
 */
namespace garbenia.device.sdk
{
	public class RequestDeviceAddressRecord : RecordRequest
	{
		public RequestDeviceAddressRecord()
		{
			this.TableID = TableIndex.DeviceAddress;
		} //RequestDeviceAddressRecord

		public override Message CreateResponseType(Message source)
		{
			return new DeviceAddressRecord(source);
		} //CreateResponseType
	} //class RequestDeviceAddressRecord
} //namespace garbenia.device.sdk
