namespace garbenia.device.sdk
{
    /// <summary>
    /// Holds the board type plus board and firmware revisions. Each revision is split into a major
    /// byte and a minor byte.
    /// </summary>
    public class BoardInformation
    {
        public BoardType BoardType 
        { 
            get; 
            set; 
        }

        /// <summary>
        /// Board revision number
        /// </summary>
        public byte BoardRevisionMajor 
        {
            get; 
            set; 
        }

        /// <summary>
        /// Board revision letter
        /// </summary>
        public byte BoardRevisionMinor 
        {
            get; 
            set; 
        }

        /// <summary>
        /// Firmware revision number
        /// </summary>
        public byte FirmwareRevisionMajor
        {
            get; 
            set; 
        }

        /// <summary>
        /// Firmware revision letter
        /// </summary>
        public byte FirmwareRevisionMinor 
        {
            get; 
            set; 
        }
    }
}
