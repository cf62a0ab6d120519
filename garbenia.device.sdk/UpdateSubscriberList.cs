/*
 * Builds the point record update holding a list of up to 24 subscriber IDs, where a zero value
 * ends the list when parsing.
 */
using System;
using System.Linq;
using System.Text;

namespace garbenia.device.sdk {
    public class UpdateSubscriberList : UpdatePointRecord {
        private const PointFlagMasks IPOINT_FLAG_SUBSCRIBER = (PointFlagMasks.IPOINT_FLAG_INITIAL_FORCE_EVENT_EN | PointFlagMasks.IPOINT_FLAG_POINT_ENABLED);

        /// <summary>
        /// FormatData writes all 24 slots, with empty ones as 0.
        /// </summary>
        public readonly UInt16[] Subscribers = new UInt16[24];

        public UpdateSubscriberList() {
            PointType = PointType.SubscriberList;
            RecordLength = 71;
            Flags = IPOINT_FLAG_SUBSCRIBER;
        }

        public UpdateSubscriberList(Message source) : base(source) { }

        /// <summary>
        /// Copies the first 24 entries, so record.Subscribers must hold at least 24 values.
        /// </summary>
        public UpdateSubscriberList(SubscriberListRecord record) : base(record) {
            for (int i = 0; i < Subscribers.Length; i++) {
                Subscribers[i] = record.Subscribers[i];
            }
        }

        protected override int ParseData(string unparsedData) {
            int start = base.ParseData(unparsedData);

            UInt16 subscriber = 0;

            for (int i = 0; i < Subscribers.Length; i++) {
                subscriber = DataParser.ParseUInt16(unparsedData, ref start, true);

                // A zero ends reading. For example, values 5, 9, 0 fill slots 0 and 1, consume the
                // zero and stop. Later slots keep their old values, and the returned offset sits
                // just past the zero rather than after all 24 fields.
                if (subscriber == 0) {
                    break;
                }
                Subscribers[i] = subscriber;
            }

            return start;
        }

        protected override string FormatData() {
            var data = new StringBuilder(200);

            data.Append(base.FormatData());
            for (int i = 0; i < Subscribers.Length; i++) {
                data.Append(DataFormatter.FormatUInt16(Subscribers[i], true));
            }

            return data.ToString();
        }
    }
}
