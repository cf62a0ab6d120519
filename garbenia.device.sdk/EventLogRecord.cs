/*
 * Represents one event log record read from the device. After the base record fields come status,
 * zone, device, point, timestamp, event type, previous and new point status, trigger point, site
 * code and card code. ParseData and FormatData walk these fields in identical order with one
 * running offset, so any field added must go into both at the same position. The timestamp is
 * stored as the device's raw uint and is converted to DateTime only through the Timestamp
 * property.
 */
using System;
using System.Text;

namespace garbenia.device.sdk
{
    public class EventLogRecord : RecordResponse
    {
        #region Private members

        /// <summary>
        /// Raw value as parsed; FormatData sends it back unchanged, so a parse followed by a format
        /// keeps the exact device value.
        /// </summary>
        private uint timestamp;

        #endregion

        #region Constructers

        public EventLogRecord() 
        {
        }

        public EventLogRecord(Message source)
            : base(source)
        {
        }

        #endregion

        #region properties

        public RecordStatus RecordStatus 
        {
            get;
            set;
        }

        public Byte ZoneID 
        {
            get;
            set;
        }

        public UInt16 DeviceID 
        {
            get;
            set;
        }

        public UInt16 PointID 
        {
            get;
            set;
        }

        public DateTime Timestamp 
        {
            // Converted on every read and write, so the field itself always holds the DataHelper
            // encoding.
            get { return DataHelper.UINTToDateTime(timestamp); }
            set { timestamp = DataHelper.DateTimeToUINT(value); }
        }

        public EventType EventType 
        {
            get;
            set;
        }

        public PointStatus PreviousStatus 
        {
            get;
            set;
        }

        public PointStatus NewStatus 
        {
            get;
            set;
        }

        public UInt16 TriggerPoint 
        {
            get;
            set;
        }

        public UInt32 SiteCode 
        {
            get;
            set;
        }

        public UInt32 CardCode 
        {
            get;
            set;
        }
        #endregion

        #region Message overrides

        protected override Int32 ParseData(String unparsedData)
        {
            // Base record fields precede this record's own, so parsing continues from the base
            // class's offset.
            Int32 currentOffset = base.ParseData(unparsedData);
            RecordStatus = (RecordStatus)DataParser.ParseByte(unparsedData, ref currentOffset);
            this.ZoneID = DataParser.ParseByte(unparsedData, ref currentOffset);
            this.DeviceID = DataParser.ParseUInt16(unparsedData, ref currentOffset, true);
            this.PointID = DataParser.ParseUInt16(unparsedData, ref currentOffset, true);
            // Stored directly into the field, skipping the DateTime round trip that the Timestamp
            // setter would make.
            this.timestamp = DataParser.ParseUInt32(unparsedData, ref currentOffset, true);
            // Read as a UInt16 and cast to the enum without a range check, so codes with no named
            // member are kept as their number.
            this.EventType = (EventType)DataParser.ParseUInt16(unparsedData, ref currentOffset, true);
            // Each status byte is wrapped in a PointStatus; FormatData writes it back through
            // Bits.
            PreviousStatus = new PointStatus(DataParser.ParseByte(unparsedData, ref currentOffset));
            NewStatus = new PointStatus(DataParser.ParseByte(unparsedData, ref currentOffset));
            TriggerPoint = DataParser.ParseUInt16(unparsedData, ref currentOffset, true);
            SiteCode = DataParser.ParseUInt32(unparsedData, ref currentOffset, true);
            CardCode = DataParser.ParseUInt32(unparsedData, ref currentOffset, true);
            return currentOffset;
        }

        protected override String FormatData()
        {
            StringBuilder message = new StringBuilder();
            message.Append(base.FormatData());
            message.Append(DataFormatter.FormatByte((byte)RecordStatus));
            message.Append(DataFormatter.FormatByte(this.ZoneID));
            message.Append(DataFormatter.FormatUInt16(this.DeviceID, true));
            message.Append(DataFormatter.FormatUInt16(this.PointID, true));
            message.Append(DataFormatter.FormatUInt32(this.timestamp, true));
            message.Append(DataFormatter.FormatUInt16((ushort)this.EventType, true));
            message.Append(DataFormatter.FormatByte(PreviousStatus.Bits));
            message.Append(DataFormatter.FormatByte(NewStatus.Bits));
            message.Append(DataFormatter.FormatUInt16(this.TriggerPoint, true));
            message.Append(DataFormatter.FormatUInt32(this.SiteCode, true));
            message.Append(DataFormatter.FormatUInt32(this.CardCode, true));
            return message.ToString();
        }

        #endregion
    }
}
