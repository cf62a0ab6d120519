namespace garbenia.device.sdk
{

    /// <summary>
    ///  A message to request ranges from the device
    /// </summary>
    /// <remarks>
    ///  This message extends the RecordRequest to request range table data from the device.
    ///  Refer to the RecordRequest base class to find members for all the fields of the request.
    /// </remarks>
    public class RequestRangeRecord : RecordRequest
    {
       #region public interface

       /// <summary>
       /// Create a new range request message
       /// </summary>
       public RequestRangeRecord()
        {
            // Selects the range table; all other request fields keep the RecordRequest defaults.
            TableID = TableIndex.Range;
        }

        /// <summary>
        /// Create a normalized response object to receipt for this message
        /// </summary>
        public override Message CreateResponseType(Message source)
        {
            // Any reply is wrapped as a RangeRecord; its command word is not checked here.
            return new RangeRecord(source);
        }
       #endregion
    }
}
