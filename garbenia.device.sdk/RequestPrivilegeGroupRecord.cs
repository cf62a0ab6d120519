/*
 * Requests a record from the privilege group table and turns the reply into a PrivilegeGroupRecord
 * built from the received message.
 */
namespace garbenia.device.sdk {
    public class RequestPrivilegeGroupRecord : RecordRequest {
        public RequestPrivilegeGroupRecord() {
            TableID = TableIndex.PrivilegeGroup;
        }

        public override Message CreateResponseType(Message source) {
            return new PrivilegeGroupRecord(source);
        }
    }
}
