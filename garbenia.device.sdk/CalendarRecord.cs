/*
 * Holds one calendar table record and converts it to and from the device's text payload. After the
 * base record data come the status, the start day, one schedule byte per week and a fixed-width
 * description. FormatData writes these fields and ParseData reads them back in the same order, so
 * a change to one method must be made in the other.
 */
using System;
using System.Linq;
using System.Text;

namespace garbenia.device.sdk {
    public class CalendarRecord : RecordResponse{
        private const int WEEKS = 53;
        private const int DESCRIPTION_LENGTH = 33;

        /// <summary>
        /// Only the reference is readonly; ParseData overwrites all 53 bytes in place.
        /// </summary>
        public readonly byte[] WeeklySchedules = new byte[WEEKS];
        private string description;

        public CalendarRecord() {
            TableID = TableIndex.Calendar;
            // The fields after the base data count 1 + 1 + 53 + 33 = 88: status, start day, weekly
            // schedules and description.
            RecordLength = 88;
            StartDayOfWeek = System.DayOfWeek.Monday;
        }

        public CalendarRecord(Message source) : base(source) { }

        public RecordStatus RecordStatus {
            get;
            set;
        }

        public DayOfWeek StartDayOfWeek {
            get;
            set;
        }

        public string Description {
            get {
                return description;
            }
            // Null is stored as an empty string, and anything longer than 33 characters throws
            // before the field changes.
            set {
                if (value == null) {
                    description = string.Empty;
                    return;
                }

                if (value.Length > DESCRIPTION_LENGTH) {
                    throw new ArgumentException("Description cannot exceed 33 characters.");
                }

                description = value;
            }
        }

        protected override string FormatData() {
            StringBuilder data = new StringBuilder();

            data.Append(base.FormatData());
            data.Append(DataFormatter.FormatByte((byte)RecordStatus));
            // The written day runs from Monday = 1 to Sunday = 7, while DayOfWeek has Sunday = 0,
            // so only Sunday is remapped: Sunday is written as 7 and Wednesday as 3.
            data.Append(DataFormatter.FormatByte((byte)((StartDayOfWeek == DayOfWeek.Sunday) ? 7 : (int)StartDayOfWeek)));

            for (int week = 0; week < WeeklySchedules.Length; week++) {
                data.Append(DataFormatter.FormatByte(WeeklySchedules[week]));
            }
            data.Append(DataFormatter.FormatString(Description, DESCRIPTION_LENGTH));

            return data.ToString();

        }

        protected override int ParseData(string unparsedData) {
            int start = base.ParseData(unparsedData);

            RecordStatus = (RecordStatus)DataParser.ParseByte(unparsedData, ref start);
            byte startDay = DataParser.ParseByte(unparsedData, ref start);
            // Reverses the mapping in FormatData: 7 becomes Sunday (0), a 0 also yields Sunday,
            // and every other value is cast unchanged.
            StartDayOfWeek = (DayOfWeek)(startDay == 7 ? 0 : startDay);
            
            for(int week = 0; week < WeeklySchedules.Length; week++){
                WeeklySchedules[week] = DataParser.ParseByte(unparsedData, ref start);
            }
            // Assigned through the property, so the setter's null and length rules apply to parsed
            // text too.
            Description = DataParser.ParseString(unparsedData, ref start, DESCRIPTION_LENGTH);

            return start;
        }
    }
}
