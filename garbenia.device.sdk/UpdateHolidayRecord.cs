/*
 * Builds the update for one holiday table record. After the base record data come the status, the
 * holiday group, a 32-bit date and an 18-character description, read and written in that order.
 */
using System;
using System.Text;

using garbenia.device.sdk;

namespace garbenia.device.sdk {
    public class UpdateHolidayRecord : UpdateRecord {
        /// <summary>
        /// The fields after the base data count 1 + 1 + 4 + 18 = 24: status, group, date and
        /// description.
        /// </summary>
        private const byte RECORD_LENGTH = 24;
        private const Int32 DESCRIPTION_LENGTH = 18;
        
        /// <summary>
        /// A new record starts as Unallocated in Group1; Date and Description stay unset until
        /// assigned.
        /// </summary>
        public UpdateHolidayRecord() {
			RecordStatus = RecordStatus.Unallocated;
			HolidayGroup = HolidayGroup.Group1;
            TableID = TableIndex.Holiday;
			RecordLength = RECORD_LENGTH;
		}

        public UpdateHolidayRecord(Message source) : base(source) { }

        public UpdateHolidayRecord(HolidayRecord record)
			: base(record) {
			RecordStatus = record.RecordStatus;
			HolidayGroup = record.HolidayGroup;
			Date = record.Date;
			Description = record.Description;
		}
        
        public RecordStatus RecordStatus {
            get;
            set;
        }

        public HolidayGroup HolidayGroup {
            get;
            set;
        }

        /// <summary>
        /// Stored as a uint. ParseData and FormatData use this field directly, while Date converts
        /// it through DataHelper on every access.
        /// </summary>
        private uint date;

        public DateTime Date {
            get {
                return DataHelper.UINTToDateTime(date);
            }
            set {
                date = DataHelper.DateTimeToUINT(value);
            }
        }

        /// <summary>
        /// No length check is made here; the width of 18 is applied only by passing it to
        /// FormatString and ParseString.
        /// </summary>
        public string Description {
            get;
            set;
        }

        protected override int ParseData(string unparsedData) {
			int start = base.ParseData(unparsedData);

			RecordStatus = (RecordStatus)DataParser.ParseByte(unparsedData, ref start);
			HolidayGroup = (HolidayGroup)DataParser.ParseByte(unparsedData, ref start);
			date = DataParser.ParseUInt32(unparsedData, ref start, true);
			Description = DataParser.ParseString(unparsedData, ref start, DESCRIPTION_LENGTH);
			
			return start;
		}

        protected override string FormatData() {
			StringBuilder data = new StringBuilder(100);

			data.Append(base.FormatData());
			data.Append(DataFormatter.FormatByte((byte)RecordStatus));
			data.Append(DataFormatter.FormatByte((byte)HolidayGroup));
			data.Append(DataFormatter.FormatUInt32(date, true));
			data.Append(DataFormatter.FormatString(Description, DESCRIPTION_LENGTH));

			return data.ToString();
		}
    }
}
