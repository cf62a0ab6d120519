/*
 * Extends a point record with 24 16-bit subscriber entries, read and written with the true
 * byte-order flag right after the base point fields.
 */
using System;
using System.Text;

namespace garbenia.device.sdk {
    public class SubscriberListRecord : PointRecord {
        /// <summary>
        /// The array is readonly but its entries are not; ParseData always fills all 24 and
        /// FormatData always writes all 24, zeros included.
        /// </summary>
        public readonly UInt16[] Subscribers = new UInt16[24];

        public SubscriberListRecord() : base() { }

        public SubscriberListRecord(Message source) : base(source) { }

        protected override int ParseData(string unparsedData) {
            int start = base.ParseData(unparsedData);

            for (int i = 0; i < Subscribers.Length; i++) {
                Subscribers[i] = DataParser.ParseUInt16(unparsedData, ref start, true);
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
