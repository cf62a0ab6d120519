/*
 * Update request that carries one calendar table record: status, start day of week, 53 weekly
 * schedule bytes and a description of up to 33 characters, written after the base record fields.
 * FormatData and ParseData use the same order and translate the start day between .NET's DayOfWeek
 * and the device's numbering. The CalendarRecord constructor copies each of these values from an
 * existing record.
 */
using System;
using System.Text;


namespace garbenia.device.sdk
{
    /// <summary>
    /// Request to update a CALENDAR table record to the device
    /// </summary>
    public class UpdateCalendarRecord : UpdateRecord
    {
        #region Constructors

        public UpdateCalendarRecord() : base()
        {
            StartDayOfWeek = DayOfWeek.Monday;
            TableID = TableIndex.Calendar;
            // Set only by the default constructor; the other constructors leave the length to the
            // base class.
            RecordLength = 88;
        }

        public UpdateCalendarRecord(Message source) : base(source)
        {
         }

        public UpdateCalendarRecord(CalendarRecord record) :  base(record)
        {
            StartDayOfWeek = record.StartDayOfWeek;
            this.RecordStatus = record.RecordStatus;
            Description = record.Description;
            for (int i = 0; i < WeeklySchedules.Length; i++)
            {
                WeeklySchedules[i] = record.WeeklySchedules[i];
            }
        }
        #endregion

        #region Constants

        const Int32 WEEKS = 53;

        const Int32 DESCRIPTION_LENGTH = 33;
        #endregion

        #region Public properties

        public DayOfWeek StartDayOfWeek 
        {
            get;
            set;
        }

        public RecordStatus RecordStatus 
        {
            get;
            set;
        }

        /// <summary>
        /// Fixed at 53 entries; the copy constructor reads record.WeeklySchedules up to this
        /// length, so the source must have at least 53.
        /// </summary>
        public readonly byte[] WeeklySchedules = new byte[WEEKS];

        private String description;
        public String Description 
        {
            get
            {
                return description;
            }
            set
            {
                // Null is stored as an empty string, the length check applies only to non-null
                // text, and parsed descriptions pass through this same check.
                if (value == null)
                    this.description = string.Empty;
                else if (value.Length > DESCRIPTION_LENGTH)
                {
                    throw new ArgumentException("Description cannot exceed 33 characters.");
                }
                else
                    this.description = value;
            }
        }
        #endregion
        #region Message override methods

        protected override String FormatData()
        {
            StringBuilder message = new StringBuilder();
            message.Append(base.FormatData());
            message.Append(DataFormatter.FormatByte((byte)RecordStatus));
            // DayOfWeek numbers Sunday as 0, while the device uses 7 for it; Monday to Saturday
            // keep 1 to 6. So Sunday is sent as 7 and Wednesday as 3.
            message.Append(DataFormatter.FormatByte((byte)((StartDayOfWeek == DayOfWeek.Sunday) ? 7 : (int)StartDayOfWeek)));

            for (Int32 i = 0; i < WeeklySchedules.Length; i++)
            {
                message.Append(DataFormatter.FormatByte(WeeklySchedules[i]));
            }
            message.Append(DataFormatter.FormatString(Description, DESCRIPTION_LENGTH));

            return message.ToString();
        }

        protected override int ParseData(String unparsedData)
        {
            Int32 currentOffSet = base.ParseData(unparsedData);
            RecordStatus = (RecordStatus) DataParser.ParseByte(unparsedData, ref currentOffSet);
            byte dow = DataParser.ParseByte(unparsedData, ref currentOffSet);
            // Reverses the mapping so that 7 becomes Sunday. A 0 also lands on Sunday, and values
            // above 7 are cast without a check.
            this.StartDayOfWeek = (DayOfWeek)((dow == 7) ? 0 : dow);

            for (Int32 i = 0; i < WeeklySchedules.Length; i++)
            {
                WeeklySchedules[i] = DataParser.ParseByte(unparsedData, ref currentOffSet);
            }
            Description = DataParser.ParseString(unparsedData, ref currentOffSet, DESCRIPTION_LENGTH);

            return currentOffSet;
        }
        #endregion
    }
}
