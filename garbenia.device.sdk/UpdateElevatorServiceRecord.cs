/*
 * Update message for an elevator service point, carrying five 16-bit publisher and subscriber
 * point numbers and four schedule bytes after the base point fields. It can start from defaults,
 * from a received message, or from an ElevatorServiceRecord whose values it copies.
 */
using System.Text;

namespace garbenia.device.sdk
{
    public class UpdateElevatorServiceRecord : UpdatePointRecord
    {
        /// <summary>
        /// Only the point type is set here; flags, tick and record length keep whatever the base
        /// class gives them.
        /// </summary>
        public UpdateElevatorServiceRecord()
        {
            PointType = PointType.ElevatorService;
        }

        public UpdateElevatorServiceRecord(Message source)
            : base(source)
        {
        }

        public UpdateElevatorServiceRecord(ElevatorServiceRecord record)
            : base (record)
        {
            ConditionPublisher = record.ConditionPublisher;
            OutputSubscriber = record.OutputSubscriber;
            ResetPublisher = record.ResetPublisher;
            StatusSubscriber = record.StatusSubscriber;
            TriggerPublisher = record.TriggerPublisher;
            // Loops over this record's four slots, so record.Schedules needs at least four entries
            // or the copy throws IndexOutOfRangeException.
            for (int i = 0; i < Schedules.Length; i++)
            {
                Schedules[i] = record.Schedules[i];
            }
        }

        public ushort StatusSubscriber
        {
            get;
            set;
        }

        public ushort OutputSubscriber
        {
            get;
            set;
        }

        public ushort TriggerPublisher
        {
            get;
            set;
        }

        public ushort ConditionPublisher
        {
            get;
            set;
        }

        public ushort ResetPublisher
        {
            get;
            set;
        }

        /// <summary>
        /// A readonly reference of fixed length four; the copy constructor and the parse and format
        /// loops all take their bounds from it.
        /// </summary>
        public readonly byte[] Schedules = new byte[4];

        protected override int ParseData(string unparsedData)
        {
            int index = base.ParseData(unparsedData);
            // The wire order is status, output, trigger, condition, reset, which differs from the
            // property order; FormatData follows the same sequence.
            StatusSubscriber = DataParser.ParseUInt16(unparsedData, ref index);
            OutputSubscriber = DataParser.ParseUInt16(unparsedData, ref index);
            TriggerPublisher = DataParser.ParseUInt16(unparsedData, ref index);
            ConditionPublisher = DataParser.ParseUInt16(unparsedData, ref index);
            ResetPublisher = DataParser.ParseUInt16(unparsedData, ref index);
            for (int i = 0; i < Schedules.Length; i++)
            {
                this.Schedules[i] = DataParser.ParseByte(unparsedData, ref index);
            }
            return index;
        }

        protected override string FormatData()
        {
            StringBuilder sb = new StringBuilder();
            
            sb.Append(base.FormatData());
            sb.Append(DataFormatter.FormatUInt16(StatusSubscriber, true));
            sb.Append(DataFormatter.FormatUInt16(OutputSubscriber, true));
            sb.Append(DataFormatter.FormatUInt16(TriggerPublisher, true));
            sb.Append(DataFormatter.FormatUInt16(ConditionPublisher, true));
            sb.Append(DataFormatter.FormatUInt16(ResetPublisher, true));
            for (int i = 0; i < Schedules.Length; i++)
            {
                sb.Append(DataFormatter.FormatByte(Schedules[i]));
            }
            return sb.ToString();
        }
    }
}
