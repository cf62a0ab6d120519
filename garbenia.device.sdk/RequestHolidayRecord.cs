/*
 * Record request aimed at the holiday table; its reply is wrapped as a HolidayRecord.
 */
namespace garbenia.device.sdk
{
    public class RequestHolidayRecord : RecordRequest
    {
        public RequestHolidayRecord()
            : base()
        {
            TableID = TableIndex.Holiday;
        }

        public override Message CreateResponseType(Message source)
        {
            return new HolidayRecord(source);
        }
    }
}
