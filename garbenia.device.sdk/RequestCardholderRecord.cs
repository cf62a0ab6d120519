/*
 * Record request aimed at the cardholder table; its reply is wrapped as a CardholderRecord.
 */
namespace garbenia.device.sdk
{
    public class RequestCardholderRecord : RecordRequest
    {
        public RequestCardholderRecord()
            : base()
        {
            TableID = TableIndex.Cardholder;
        }

        public override Message CreateResponseType(Message source)
        {
            return new CardholderRecord(source);
        }
    }
}
