/*
 * Builds the point record update for a door-open-too-long point. After the base point fields come
 * six 16-bit values: the mode, the service publisher, publisher and subscriber links, and the two
 * delays. ParseData and FormatData use the same order, which puts ServicePublisher before
 * Publisher.
 */
using System;
using System.Text;

namespace garbenia.device.sdk {
    public class UpdateDoorOpenTooLong : UpdatePointRecord {
        /// <summary>
        /// Flag set applied by the default constructor: initial poll event, initial force event and
        /// point enabled.
        /// </summary>
        private const PointFlagMasks IPOINT_FLAG_DOTL = (PointFlagMasks.IPOINT_FLAG_INITIAL_POLL_EVENT_EN | PointFlagMasks.IPOINT_FLAG_INITIAL_FORCE_EVENT_EN | PointFlagMasks.IPOINT_FLAG_POINT_ENABLED);

        public UpdateDoorOpenTooLong() {
            Mode = DoorOpenTooLongMode.Normal;
            Flags = IPOINT_FLAG_DOTL;

            PointType = PointType.DoorOpenTooLong;
            TableID = TableIndex.Point;
            RecordLength = 66;
        }

        public UpdateDoorOpenTooLong(Message source) : base(source) { }

        /// <summary>
        /// The base constructor takes the shared point fields from the record; only the six fields
        /// of this type are copied here.
        /// </summary>
        public UpdateDoorOpenTooLong(DoorOpenTooLongRecord record) : base(record) {
            Delay = record.Delay;
            Mode = record.Mode;
            Publisher = record.Publisher;
            ServicePublisher = record.ServicePublisher;
            Subscriber = record.Subscriber;
            WarningDelay = record.WarningDelay;
        }

        public UInt16 Delay {
            get;
            set;
        }

        public DoorOpenTooLongMode Mode {
            get;
            set;
        }

        public UInt16 Publisher {
            get;
            set;
        }

        public UInt16 ServicePublisher {
            get;
            set;
        }

        public UInt16 Subscriber {
            get;
            set;
        }

        public UInt16 WarningDelay {
            get;
            set;
        }

        protected override int ParseData(string unparsedData) {
            int offset = base.ParseData(unparsedData);

            // Mode fills a full 16-bit field, read here as UInt16 and cast to the enum.
            Mode = (DoorOpenTooLongMode)DataParser.ParseUInt16(unparsedData, ref offset, true);

            ServicePublisher = DataParser.ParseUInt16(unparsedData, ref offset, true);
            Publisher = DataParser.ParseUInt16(unparsedData, ref offset, true);
            Subscriber = DataParser.ParseUInt16(unparsedData, ref offset, true);

            Delay = DataParser.ParseUInt16(unparsedData, ref offset, true);
            WarningDelay = DataParser.ParseUInt16(unparsedData, ref offset, true);

            return offset;
        }

        protected override string FormatData() {
            StringBuilder data = new StringBuilder();

            data.Append(base.FormatData());

            // The enum is cast to UInt16 to match the two-byte read in ParseData.
            data.Append(DataFormatter.FormatUInt16((UInt16)Mode, true));

            data.Append(DataFormatter.FormatUInt16(ServicePublisher, true));
            data.Append(DataFormatter.FormatUInt16(Publisher, true));
            data.Append(DataFormatter.FormatUInt16(Subscriber, true));

            data.Append(DataFormatter.FormatUInt16(Delay, true));
            // Every value here is written with the same flag as its read in ParseData, so the two
            // methods stay symmetric.
            data.Append(DataFormatter.FormatUInt16(WarningDelay, true));

            return data.ToString();
        }
    }
}
