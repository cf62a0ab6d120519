namespace garbenia.device.sdk
{
    using System.Text;

    /// <summary>
    /// Sets point status online/offline as reported from a Bridge.
    /// </summary>
    /// <remarks>
    /// The PTO command's primary purpose is to enable points to be marked offline when
    /// a Bridge detects a device is offline.  This command may be used in the CBM firmware and
    /// server connectivity scheme.
    /// </remarks>
    public class SetPointStatus : RequestMessage
    {
        private const string COMMAND = "PTO";

        /// <summary>
        /// Constructor to provide default values to set the status of all indexes from 0 - 15 to online.
        /// </summary>
        public SetPointStatus()
        {
            // The defaults list indexes 0-15, but CountOfPoint starts at 0, so nothing is listed
            // until the count is set.
            PointIndex = new int[16];
            for (int i = 0; i < 16; ++i)
            {
                PointIndex[i] = i;
            }
        }

        /// <summary>
        /// Get the command name for this command.
        /// </summary>
        public static string CommandWord { get { return COMMAND; } }

        /// <summary>
        /// Gets or sets the list of point indexes.
        /// </summary>
        public int[] PointIndex { get; set; }

        /// <summary>
        /// Gets or sets the number of point indexes in the PointIndex array.
        /// </summary>
        public int CountOfPoint { get; set; }

        /// <summary>
        /// Gets or sets the point status (online/offline)
        /// </summary>
        public PointStatus NewPointStatus { get; set; }

        /// <summary>
        /// Get the command name as a string.
        /// </summary>
        public override string Command
        {
            get { return CommandWord; }
        }

        /// <summary>
        /// Get the string for OK
        /// </summary>
        public static string ResponseWord { get { return OKResponse.CommandWord; } }

        /// <summary>
        /// gets the expected response: OK
        /// </summary>
        public override string ExpectedResponse
        {
            get { return ResponseWord; }
        }

        /// <summary>
        /// Get a response message: OK
        /// </summary>
        /// <param name="source">the source message.</param>
        /// <returns></returns>
        public override Message CreateResponseType(Message source)
        {
            return new OKResponse();
        }

       #region Protected Methods

        /// <summary>
        /// Formats a request (data) string that is specific for the command (sans command).
        /// </summary>
        /// <returns>Request string</returns>
        protected override string FormatData()
        {
            var builder = new StringBuilder();
            // Data is the status bits as two hex digits, the count as two hex digits, then each
            // index as four hex digits. Bits 1, count 2 and indexes 3 and 10 give "01020003000A".
            builder.Append(NewPointStatus.Bits.ToString("X2"));
            builder.Append(CountOfPoint.ToString("X2"));
            // At most 16 indexes are written whatever the count says; PointIndex must hold at
            // least that many entries or indexing throws.
            int maxCount = CountOfPoint;
            if (maxCount > 16)
            {
                maxCount = 16;
            }
            for (int i = 0; i < maxCount; ++i)
            {
                builder.Append(PointIndex[i].ToString("X4"));
            }
            return builder.ToString();
        }
       #endregion
    }
}
