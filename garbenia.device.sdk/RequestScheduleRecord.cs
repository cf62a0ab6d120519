/*
 * Record request preset to the schedule table; its response is built as a ScheduleRecord from the
 * received message.
 */
namespace garbenia.device.sdk
{
    public class RequestScheduleRecord : RecordRequest
    {
        public RequestScheduleRecord()
        {
            TableID = TableIndex.Schedule;
        }

        public override Message CreateResponseType(Message source)
        {
            return new ScheduleRecord(source);
        }

    }
}
