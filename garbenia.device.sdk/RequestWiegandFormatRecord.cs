namespace garbenia.device.sdk
{
    /// <summary>
    /// Request to read a Wiegand format table record from the device
    /// </summary>
    public class RequestWiegandFormatRecord : RecordRequest
    {
        #region Constructors

        public RequestWiegandFormatRecord() : base()
        {
            // Selects the Wiegand format table for the read.
            TableID = TableIndex.WiegandFormat;
        }
        #endregion

        #region Override

        /// <summary>
        /// Replies to this request are parsed as WiegandFormatRecord, built from the received
        /// message.
        /// </summary>
        public override Message CreateResponseType(Message source)
        {
            return new WiegandFormatRecord(source);
        }
        #endregion
    }
}
