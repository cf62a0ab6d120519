/*
 * Point status change message ("PTS") that carries a timestamp and, for each reported point, its
 * index plus its previous and current status byte. ParseData builds three arrays sized by the
 * count byte and fills them entry by entry. FormatData writes them back in the same interleaved
 * layout. The two nested collections are thin indexers over those arrays with no way to add
 * entries, so their size is fixed when parsing creates them.
 */
using System;

namespace garbenia.device.sdk
{
    public class PointStatusChange : Message
    {
        private const string COMMAND = "PTS";
        /// <summary>
        /// Raw 32-bit form of the timestamp. The Timestamp property converts through DataHelper on
        /// every get and set, so only this raw value is stored.
        /// </summary>
        private uint timestamp;

        public PointStatusChange()
            : base()
        {
        }

        public PointStatusChange(Message sourceMessage)
            : base(sourceMessage)
        {
        }

        public byte Count
        {
            get;
            set;
        }

        public PointIndexCollection PointIndex
        {
            get;
            private set;
        }

        public PointStatusCollection CurrentStatus
        {
            get;
            private set;
        }

        public PointStatusCollection PreviousStatus
        {
            get;
            private set;
        }

        public DateTime Timestamp
        {
            get { return DataHelper.UINTToDateTime(timestamp); }
            set { timestamp = DataHelper.DateTimeToUINT(value); }
        }

        public static string CommandWord
        {
            get { return COMMAND; }
        }

        public class PointStatusCollection
        {
            private PointStatus[] ps;
            public PointStatusCollection()
            {
                ps = new PointStatus[0];
            }
            public PointStatusCollection(PointStatus[] statii)
            {
                // Keeps a reference to the given array rather than copying it, so writes through
                // the indexer reach that array.
                ps = statii;
            }
            public PointStatus this[int index]
            {
                get { return ps[index]; }
                set { ps[index] = value; }
            }
            public int Count
            {
                get { return ps.Length; }
            }
        }

        public class PointIndexCollection
        {
            private ushort[] pi;
            public PointIndexCollection()
            {
                pi = new ushort[0];
            }
            public PointIndexCollection(ushort[] pointIndices)
            {
                pi = pointIndices;
            }
            public ushort this[int index]
            {
                get { return pi[index]; }
                set { pi[index] = value; }
            }
            public int Count
            {
                get { return pi.Length; }
            }
        }


        protected override int ParseData(string unparsedData)
        {
            // Starts at 0 instead of calling base.ParseData, so the payload begins directly with
            // the timestamp.
            int index = 0;
            this.timestamp = DataParser.ParseUInt32(unparsedData, ref index, false);
            this.Count = DataParser.ParseByte(unparsedData, ref index);
            // Count is a byte, so there can be at most 255 entries. With a count of 0 the arrays
            // are empty, and nothing is read after the timestamp and the count.
            PointIndex = new PointIndexCollection(new ushort[Count]);
            PreviousStatus = new PointStatusCollection(new PointStatus[Count]);
            CurrentStatus = new PointStatusCollection(new PointStatus[Count]);
            for (int i = 0; i < Count; i++)
            {
                // Each entry is a 16-bit index followed by the previous and then the current
                // status byte; FormatData must keep this order.
                PointIndex[i] = DataParser.ParseUInt16(unparsedData, ref index, false);
                PreviousStatus[i] = new PointStatus(DataParser.ParseByte(unparsedData, ref index));
                CurrentStatus[i] = new PointStatus(DataParser.ParseByte(unparsedData, ref index));
            }
            return index;
        }

        protected override string FormatData()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append(DataFormatter.FormatUInt32(timestamp, false));
            sb.Append(DataFormatter.FormatByte(Count));
            for (int i = 0; i < Count; i++)
            {
                sb.Append(DataFormatter.FormatUInt16(PointIndex[i], false));
                sb.Append(DataFormatter.FormatByte(PreviousStatus[i].Bits));
                sb.Append(DataFormatter.FormatByte(CurrentStatus[i].Bits));
            }
            return sb.ToString();
        }
    }
}
