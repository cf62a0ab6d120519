/*
 * Builds the point record update for an input point. After the base point fields, FormatData
 * writes the subscriber and a mode word built from NormallyOpen and Supervised. Next come the
 * short, 1K, 2K and open thresholds, the number, the response, hold and inactivity timings, a
 * scalar byte and a zero filler byte. ParseData reads the same sequence back. The default
 * constructor supplies starting thresholds and flags, and the record constructor copies them from
 * an InputRecord.
 */
using System;
using System.Text;

namespace garbenia.device.sdk {
    public class UpdateInput : UpdatePointRecord {
        private const Int32 RECORD_LENGTH = 66;
        private const PointFlagMasks IPOINT_FLAG_INPUT = (PointFlagMasks.IPOINT_FLAG_INITIAL_FORCE_EVENT_EN | PointFlagMasks.IPOINT_FLAG_POINT_ENABLED | PointFlagMasks.IPOINT_FLAG_INITIAL_POINT_FORCE_EVENT);
        /// <summary>
        /// Only these two bits of the mode word are used. NormallyClosed is exposed inverted as
        /// NormallyOpen, and any other bits read from a record are dropped and written back as 0.
        /// </summary>
        [Flags]
        private enum ModeFlags : UInt16 { NormallyClosed = 0x0001, Supervised = 0x2, };

        public UpdateInput() {
			// Default thresholds rise 16 < 256 < 512 < 896 for short, 1K, 2K and open.
			NormallyOpen = true;
			OneKThreshold = 256;
			OpenThreshold = 896;
			ResponseTime = 5;
			ShortThreshold = 16;
			Supervised = false;
			TwoKThreshold = 512;
			Flags = IPOINT_FLAG_INPUT;
            
			PointType = PointType.Input;
			RecordLength = RECORD_LENGTH;
        }

        public UpdateInput(Message source) : base(source) { }

        /// <summary>
        /// The shared point fields come from the base constructor; the twelve input-specific values
        /// are copied here.
        /// </summary>
        public UpdateInput(InputRecord record) : base(record) {
            HoldTime = record.HoldTime;
            InactivityReportDelay = record.InactivityReportDelay;
            InactivityReportScalar = record.InactivityReportScalar;
            NormallyOpen = record.NormallyOpen;
            Number = record.Number;
            OneKThreshold = record.OneKThreshold;
            OpenThreshold = record.OpenThreshold;
            ResponseTime = record.ResponseTime;
            ShortThreshold = record.ShortThreshold;
            Subscriber = record.Subscriber;
            Supervised = record.Supervised;
            TwoKThreshold = record.TwoKThreshold;
        }

        public UInt16 HoldTime {
            get;
            set;
        }

        public UInt16 InactivityReportDelay {
            get;
            set;
        }

        public byte InactivityReportScalar {
            get;
            set;
        }

        public Boolean NormallyOpen {
            get;
            set;
        }

        public UInt16 Number {
            get;
            set;
        }

        public UInt16 OneKThreshold {
            get;
            set;
        }

        public UInt16 OpenThreshold {
            get;
            set;
        }

        public UInt16 ResponseTime {
            get;
            set;
        }

        public UInt16 ShortThreshold {
            get;
            set;
        }

        public UInt16 Subscriber {
            get;
            set;
        }

        public Boolean Supervised {
            get;
            set;
        }

        public UInt16 TwoKThreshold {
            get;
            set;
        }

        protected override int ParseData(string unparsedData) {
            int start = base.ParseData(unparsedData);

            Subscriber = DataParser.ParseUInt16(unparsedData, ref start, true);

            ModeFlags modeFlags = (ModeFlags)DataParser.ParseUInt16(unparsedData, ref start, true);
            // A set 0x0001 bit means normally closed, so NormallyOpen is true only when that bit
            // is clear. For example, a mode word of 0x0003 gives NormallyOpen false and Supervised
            // true.
            NormallyOpen = ((((UInt16)modeFlags & (UInt16)ModeFlags.NormallyClosed)) == 0);
            Supervised = ((((UInt16)modeFlags & (UInt16)ModeFlags.Supervised)) == 0 ? false : true);

            ShortThreshold = DataParser.ParseUInt16(unparsedData, ref start, true);
            OneKThreshold = DataParser.ParseUInt16(unparsedData, ref start, true);
            TwoKThreshold = DataParser.ParseUInt16(unparsedData, ref start, true);
            OpenThreshold = DataParser.ParseUInt16(unparsedData, ref start, true);
            Number = DataParser.ParseUInt16(unparsedData, ref start, true);

            ResponseTime = DataParser.ParseUInt16(unparsedData, ref start, true);
            HoldTime = DataParser.ParseUInt16(unparsedData, ref start, true);
            InactivityReportDelay = DataParser.ParseUInt16(unparsedData, ref start, true);
            InactivityReportScalar = DataParser.ParseByte(unparsedData, ref start);

            // Consumed so that the returned offset ends after the whole record.
            DataParser.ParseByte(unparsedData, ref start);
            // Fillter Byte - unused

            return start;
        }

        protected override string FormatData() {
            StringBuilder data = new StringBuilder();

            data.Append(base.FormatData());

            data.Append(DataFormatter.FormatUInt16(Subscriber, true));

            // Built from 0 so only the two known bits can be set. NormallyOpen false with
            // Supervised true gives 0x0003, and the defaults give 0x0000.
            ModeFlags modeFlags = 0;
            modeFlags |= (NormallyOpen ? 0 : ModeFlags.NormallyClosed);
            modeFlags |= (Supervised ? ModeFlags.Supervised : 0);
            data.Append(DataFormatter.FormatUInt16((UInt16)modeFlags, true));

            data.Append(DataFormatter.FormatUInt16(ShortThreshold, true));
            data.Append(DataFormatter.FormatUInt16(OneKThreshold, true));
            data.Append(DataFormatter.FormatUInt16(TwoKThreshold, true));
            data.Append(DataFormatter.FormatUInt16(OpenThreshold, true));
            data.Append(DataFormatter.FormatUInt16(Number, true));
            data.Append(DataFormatter.FormatUInt16(ResponseTime, true));
            data.Append(DataFormatter.FormatUInt16(HoldTime, true));
            data.Append(DataFormatter.FormatUInt16(InactivityReportDelay, true));
            data.Append(DataFormatter.FormatByte(InactivityReportScalar));
            // Written as zero, matching the byte ParseData skips.
            data.Append(DataFormatter.FormatByte(0));
            // Fillter Byte - unused

            return data.ToString();
        }
    }
}
