/*
 * Update message for a tamper input point. After the base point fields come a subscriber point
 * number and the response, hold and inactivity-delay times as 16-bit values, then a prescalar byte
 * and one padding byte. It can be built with defaults, from a received message, or by copying a
 * TamperRecord.
 */
using System;
using System.Text;

namespace garbenia.device.sdk
{
    public class UpdateTamperRecord : UpdatePointRecord
    {
        /// <summary>
        /// New tamper points are enabled with force-event reporting and the initial point
        /// force-event bit set. Unlike the access, event, schedule and driver points here, they do
        /// not get the initial-tick flag.
        /// </summary>
        private const PointFlagMasks IPOINT_FLAG_TAMPER = PointFlagMasks.IPOINT_FLAG_INITIAL_FORCE_EVENT_EN |
                                                          PointFlagMasks.IPOINT_FLAG_POINT_ENABLED |
                                                          PointFlagMasks.IPOINT_FLAG_INITIAL_POINT_FORCE_EVENT;
        public UpdateTamperRecord()
        {
            this.PointType = PointType.TamperInput;
            Flags = IPOINT_FLAG_TAMPER;
        }
        

        public UpdateTamperRecord(Message source)
            : base(source)
        {
        }

        /// <summary>
        /// Copies the five tamper-specific values; record must not be null.
        /// </summary>
        public UpdateTamperRecord(TamperRecord record)
            : base(record)
        {
            HoldTime = record.HoldTime;
            InactivityReportDelay = record.InactivityReportDelay;
            InactivityReportPrescalar = record.InactivityReportPrescalar;
            ResponseTime = record.ResponseTime;
            SubscriberPointID = record.SubscriberPointID;
        }

        public ushort SubscriberPointID
        {
            get;
            set;
        }

        public ushort ResponseTime
        {
            get;
            set;
        }

        public ushort HoldTime
        {
            get;
            set;
        }

        public ushort InactivityReportDelay
        {
            get;
            set;
        }
        
        public byte InactivityReportPrescalar
        {
            get;
            set;
        }

        protected override int ParseData(string unparsedData)
        {
            int index = base.ParseData(unparsedData);
            this.SubscriberPointID = DataParser.ParseUInt16(unparsedData, ref index);
            this.ResponseTime = DataParser.ParseUInt16(unparsedData, ref index);
            this.HoldTime = DataParser.ParseUInt16(unparsedData, ref index);
            this.InactivityReportDelay = DataParser.ParseUInt16(unparsedData, ref index);
            this.InactivityReportPrescalar = DataParser.ParseByte(unparsedData, ref index);
            // Trailing byte with no property, read only to move the index. FormatData writes 0 in
            // its place so the record keeps the same length.
            DataParser.ParseByte(unparsedData, ref index);

            return index;
        }

        protected override string FormatData()
        {
            StringBuilder sb = new StringBuilder();
            
            sb.Append(base.FormatData());
            sb.Append(DataFormatter.FormatUInt16(SubscriberPointID, true));
            sb.Append(DataFormatter.FormatUInt16(ResponseTime, true));
            sb.Append(DataFormatter.FormatUInt16(HoldTime, true));
            sb.Append(DataFormatter.FormatUInt16(InactivityReportDelay, true));
            sb.Append(DataFormatter.FormatByte(InactivityReportPrescalar));
            sb.Append(DataFormatter.FormatByte(0));
            
            return sb.ToString();
        }
    }
}
