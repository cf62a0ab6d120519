namespace garbenia.device.sdk
{

    /// <summary>
    /// defines the expected response to commands that simply acknowledge OK.
    /// </summary>
    public class OKResponse : Message
    {
        /// <summary>
        /// Two characters; UDPEventVerify.ResponseWord returns this, so changing it changes which
        /// replies that request accepts.
        /// </summary>
        private const string COMMAND = "OK";

        /// <summary>
        /// Define the command word for this message type.
        /// </summary>
        public static string CommandWord { get { return COMMAND; } }
        
        /// <summary>
        /// Create a new okay response message
        /// </summary>
        public OKResponse()
        {
        }

        /// <summary>
        /// Create a new normalized okay response based on the attributes
        /// of the source message
        /// </summary>
        /// <param name="source"></param>
        public OKResponse(Message source): base(source)
        {

        }

        /// <summary>
        /// Construct a new normalized okay response from a raw message 
        /// </summary>
        /// <param name="buffer">A raw message to cast to an okay response</param>
        public OKResponse(byte[] buffer)
        {
            // Only RawBytes is set here; Command comes from the override below, not from the
            // buffer.
            RawBytes = buffer;
        }

        #region Message overrides

        /// <summary>
        /// Get the command word for this message 
        /// </summary>
        public override string Command
        {
            // Always "OK", whatever the message holds.
            get { return COMMAND; }
        }

        #endregion
    }
}
