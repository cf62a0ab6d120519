namespace garbenia.device.sdk
{
    /// <summary>
    /// Defines a message that is sent to a device to signal that
    /// it may stop retrying to send any unsent event, and remove
    /// them from its EPS queue.
    /// </summary>
    /// <remarks>
    /// This message tells the device that a certain UDP event
    /// has been received by the server, and that it is safe for
    /// the device to stop trying to send it.
    /// </remarks>
    public class UDPEventVerify : RequestMessage
    {
        /// <summary>
        /// Three characters; the same word is also written literally in the exception text in
        /// CreateResponseType.
        /// </summary>
        private const string COMMAND = "UDV";

        /// <summary>
        /// Default constructor for the UDP event verify
        /// message.
        /// </summary>
        public UDPEventVerify() { }

        /// <summary>
        /// Constructor for the UDP event verify message 
        /// when sequence id is known.
        /// </summary>
        /// <param name="sequenceID">ID of the event to stop retrying</param> 
        public UDPEventVerify(ushort sequenceID)
        {
            SequenceID = sequenceID;
        }

        /// <summary>
        /// The 3-character command word for the request message.
        /// </summary>
        public static string CommandWord { get { return COMMAND; } }

        /// <summary>
        /// The 2-character command word for the response message.
        /// </summary>
        public static string ResponseWord { get { return OKResponse.CommandWord; } }

        /// <summary>
        /// The ID of the event to remove from the EPS queue
        /// </summary>
        public ushort SequenceID { get; set; }

        /// <summary>
        /// Serializes the object structure to a valid formatted string.
        /// </summary>
        protected override string FormatData()
        {
            // The sequence ID is the whole payload. The false flag must match the one in ParseData
            // so a formatted message parses back to the same ID.
            return DataFormatter.FormatUInt16(SequenceID, false);
        }

        /// <summary>
        /// Unserializes the formatted data within the string and sets the
        /// corresponding data members.
        /// </summary>
        /// <param name="unparsedString">The string containing the formatted object data.</param>
        /// <returns>Integer pointing to the end of the parsed data segment</returns>
        protected override int ParseData(string unparsedString)
        {
            int pos = 0;
            SequenceID = DataParser.ParseUInt16(unparsedString, ref pos, false);
            // Position just past the two-byte field, telling the caller where the unparsed
            // remainder starts.
            return pos;
        }

        /// <summary>
        /// Create a normalized response object for this message.
        /// </summary>
        /// <param name="source">Response object</param>
        public override Message CreateResponseType(Message source)
        {
            // Only an "OK" reply is accepted; any other command word throws ArgumentException
            // naming the source parameter.
            if (source.Command == ResponseWord)
            {
                return new OKResponse(source);
            }
            throw new System.ArgumentException(string.Format("Command UDV received unexpected response {0}, expected {1}", source.Command, ResponseWord), "source");
        }

        /// <summary>
        /// The 3-character command word of the request message.
        /// </summary>
        public override string Command
        {
            get { return UDPEventVerify.CommandWord; }
        }

        /// <summary>
        /// The 2-character command world of the response message.
        /// </summary>
        public override string ExpectedResponse
        {
            get { return UDPEventVerify.ResponseWord; }
        }
    }
}
