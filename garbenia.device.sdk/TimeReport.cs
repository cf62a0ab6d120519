using System;
using System.Linq;
using System.Text;

namespace garbenia.device.sdk
{
    /// <summary> 
    /// A message to communicate a time and date with an garbenia device.
    /// </summary>
    public class TimeReport : Message
    {
        private const string COMMAND = "RTI";
        /// <summary>
        /// Get the command body of this message.
        /// </summary>
        public static string CommandWord { get { return COMMAND; } }
        /// <summary>
        /// Create a new time report message.
        /// </summary>
        public TimeReport()
        {
        }
        /// <summary>
        /// Create a new time report message
        /// </summary>
        /// <param name="source">the message to use as a template for creating this message</param>
        public TimeReport (Message source) : base(source) { }

        #region internal methods
        
        /// <summary>
        /// Parses a specifically formed string turning it into object data members
        /// </summary>
        /// <param name="unparsedData">the data string for this message</param>
        protected override int ParseData(string unparsedData)
        {
            int position = 0;
            // Field order, shared with FormatData: month, day, 16-bit year, hour, minute, second,
            // weekday, week of year, time zone and DST mode. The DST end rule and start rule
            // follow, each as month, offset, weekday, hour and minute.
            int month = DataParser.ParseByte(unparsedData, ref position);
            int day = DataParser.ParseByte(unparsedData, ref position);
            int year = DataParser.ParseUInt16(unparsedData, ref position, false);
            int hour = DataParser.ParseByte(unparsedData, ref position);
            int min = DataParser.ParseByte(unparsedData, ref position);
            int sec = DataParser.ParseByte(unparsedData, ref position);

            // DateTime throws ArgumentOutOfRangeException for impossible values such as month 0 or
            // February 30; the result's Kind is Unspecified.
            CurrentTime = new System.DateTime(year, month, day, hour, min, sec);

            // convert news days of the week
            day = DataParser.ParseByte(unparsedData, ref position);
            // The device numbers Sunday as 7 where .NET uses 0. Monday to Saturday, 1 to 6, match,
            // so 7 becomes Sunday and 3 Wednesday.
            DayOfWeek = (DayOfWeek)(day == 7 ? 0 : day);

            // The setter rejects values above 52 with ArgumentOutOfRangeException, which aborts
            // the parse.
            WeekOfYear = DataParser.ParseByte(unparsedData, ref position);

            // The byte is reinterpreted as signed: 0xFB reads as -5.
            TimeZone = (sbyte)DataParser.ParseByte(unparsedData, ref position);

            // Unchecked cast; numbers without a named member are kept as raw values.
            DSTMode = (DaylightSavingsTimeMethod)DataParser.ParseByte(unparsedData, ref position);

            DSTEndMonth = DataParser.ParseByte(unparsedData, ref position);
            // The offset travels as one unsigned byte in both directions.
            DSTEndOffset = DataParser.ParseByte(unparsedData, ref position);
            day = DataParser.ParseByte(unparsedData, ref position);
            DSTEndDay = (DayOfWeek)(day == 7 ? 0 : day);  // convert news days of the week
            DSTEndHour = DataParser.ParseByte(unparsedData, ref position);
            DSTEndMinute = DataParser.ParseByte(unparsedData, ref position);

            DSTStartMonth = DataParser.ParseByte(unparsedData, ref position);
            DSTStartOffset = DataParser.ParseByte(unparsedData, ref position);
            day = DataParser.ParseByte(unparsedData, ref position);
            DSTStartDay = (DayOfWeek)(day == 7 ? 0 : day); // convert news days of the week
            DSTStartHour = DataParser.ParseByte(unparsedData, ref position);
            DSTStartMinute = DataParser.ParseByte(unparsedData, ref position);

            return position;
        }

        /// <summary>
        /// Creates a message string in specific format for this instance.
        /// </summary>
        /// <returns>the formatted string ready to be sent to the device.</returns>
        protected override string FormatData()
        {
           var data = new StringBuilder();
            // Only whole seconds are sent; milliseconds and Kind are not carried.
            data.Append(DataFormatter.FormatByte((byte)CurrentTime.Month));
            data.Append(DataFormatter.FormatByte((byte)CurrentTime.Day));
            // The year goes out as 16 bits with the same flag used when parsing.
            data.Append(DataFormatter.FormatUInt16((ushort)CurrentTime.Year, false));


            data.Append(DataFormatter.FormatByte((byte)CurrentTime.Hour));
            data.Append(DataFormatter.FormatByte((byte)CurrentTime.Minute));
            data.Append(DataFormatter.FormatByte((byte)CurrentTime.Second));

            // convert from .net enumeration
            // to days beginning at Sunday == 7
            data.Append(DataFormatter.FormatByte((byte)(DayOfWeek == 0 ? 7 : (int)DayOfWeek)));

            data.Append(DataFormatter.FormatByte(WeekOfYear));

            // Two's complement round trip: -5 is sent as 251 (0xFB) and parsed back to -5.
            data.Append(DataFormatter.FormatByte((byte)TimeZone));

            data.Append(DataFormatter.FormatByte((byte)DSTMode));

            data.Append(DataFormatter.FormatByte(DSTEndMonth));
            data.Append(DataFormatter.FormatByte(DSTEndOffset));

            // convert from .net enumeration
            // to days beginning at Sunday == 7
            data.Append(DataFormatter.FormatByte((byte)(DSTEndDay == 0 ? 7 : (int)DSTEndDay)));

            data.Append(DataFormatter.FormatByte(DSTEndHour));
            data.Append(DataFormatter.FormatByte(DSTEndMinute));

            data.Append(DataFormatter.FormatByte(DSTStartMonth));
            data.Append(DataFormatter.FormatByte(DSTStartOffset));
            // convert from .net enumeration
            // to days beginning at Sunday == 7
            data.Append(DataFormatter.FormatByte((byte)(DSTStartDay == 0 ? 7 : (int)DSTStartDay)));
            data.Append(DataFormatter.FormatByte(DSTStartHour));
            data.Append(DataFormatter.FormatByte(DSTStartMinute));

            return data.ToString();
        }

        #endregion

        /// <summary>
        /// Defaults to 0, inside the 0-52 range the setter enforces.
        /// </summary>
        private byte weekOfYear = 0;

        /// <summary>
        /// Get or set the Week of the Year for this message
        /// </summary>
        public byte WeekOfYear
        {
            get { return weekOfYear; }
            set
            {
                // 53 and above throw; 0 is accepted.
                if (value > MAXIMUM_WEEK)
                {
                    throw new ArgumentOutOfRangeException();
                }
                weekOfYear = value;
            }
        }        
        
        private const int MAXIMUM_WEEK = 52;

        /// <summary>
        /// Get or set the Day of the Week
        /// </summary>
        public DayOfWeek DayOfWeek { get; set; }

        #region Time method
        /// <summary>
        /// Get or set the current date with in the context of this message.
        /// </summary>
        public DateTime CurrentTime { get; set; }

        #endregion
        #region DST Method

        /// <summary>
        /// Get or set the time zone (as an offset from UTC) for this message 
        /// </summary>
        public sbyte TimeZone { get; set; }

        /// <summary>
        /// Get or set the daylight saving time method.
        /// </summary>
        public DaylightSavingsTimeMethod DSTMode { get; set; }

        #region end of DST
        /// <summary>
        /// Get or set the END of the daylight savings time month to shift the clock back from daylight savings time to standard time. (1 to 12)
        /// </summary>
        public byte DSTEndMonth { get; set; }

        /// <summary>
        /// Get or set the end of the daylight savings offset in minutes. (-127 to +127)
        /// </summary>
        public byte DSTEndOffset { get; set; }

        /// <summary>
        /// Get or set the end Day of the Week for end of the daylight savings time method.  
        /// </summary>
        public DayOfWeek DSTEndDay { get; set; }

        /// <summary>
        /// Get or set the end hour (0 to 23) of the daylight savings time period.
        /// </summary>
        public byte DSTEndHour { get; set; }

        /// <summary>
        /// Get or set the end minute of the daylight saving method.
        /// </summary>
        public byte DSTEndMinute { get; set; }
#endregion

        #region start of DST 

        /// <summary>
        /// Get or set the start of the daylight savings time month.  
        /// (1 to 12)
        /// </summary>
        public byte DSTStartMonth { get; set; }

        /// <summary>
        /// Get or set the offset of the daylight savings time offset in minutes. (-127 to +127)
        /// </summary>
        public byte DSTStartOffset { get; set; }

        /// <summary>
        /// Get or set the day of the week used to start the daylight savings method.  (0 == Sunday, 6 = Saturday)
        /// </summary>
        public DayOfWeek DSTStartDay { get; set; }

        /// <summary>
        /// Get or set the hour (0 to 23) that the daylight savings time shall start.
        /// </summary>
        public byte DSTStartHour { get; set; }

        /// <summary>
        /// Get or set the minute that the daylight savings time shall start.
        /// </summary>
        public byte DSTStartMinute { get; set; }
        #endregion

        #endregion

        #region Message overrides
        /// <summary>
        /// Command word for this message to be sent to the device
        /// </summary>
        public override string Command
        {
            get { return TimeReport.CommandWord; }
        }
        #endregion

    }
}
