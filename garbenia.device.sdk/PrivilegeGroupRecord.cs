/*
 * Privilege group table record. After the base record fields come a status byte, one unused byte,
 * eight schedule bytes, 64 floor flags packed into eight bytes, and a fixed-width description.
 * ParseData and FormatData walk this layout in the same order.
 */
using System.Text;

namespace garbenia.device.sdk
{
    public class PrivilegeGroupRecord : RecordResponse
    {
        private const int SCHEDULE_COUNT = 8;
        private const int FLOOR_COUNT = 64;
        /// <summary>
        /// Equals 1 + 1 + 8 + 8 + 26, the widths of the fields this class adds, if the description
        /// counts as 26 bytes.
        /// </summary>
        private const ushort RECORD_LENGTH = 44;
        private const int DESCRIPTION_LENGTH = 26;
        
        public PrivilegeGroupRecord()
        {
            TableID = TableIndex.PrivilegeGroup;
            RecordLength = RECORD_LENGTH;
        }

        public PrivilegeGroupRecord(Message source)
            : base(source)
        {
        }

        public string Description
        {
            get;
            set;
        }

        public RecordStatus RecordStatus
        {
            get;
            set;
        }

        public readonly byte[] Schedules = new byte[SCHEDULE_COUNT];
        public readonly bool[] Floors = new bool[FLOOR_COUNT];

        protected override int ParseData(string unparsedData)
        {
            int index = base.ParseData(unparsedData);

            this.RecordStatus = (RecordStatus)DataParser.ParseByte(unparsedData, ref index);

            // Skipped byte; FormatData writes a literal "00" in its place.
            DataParser.ParseByte(unparsedData, ref index);

            for (int i = 0; i < SCHEDULE_COUNT; i++)
            {
                this.Schedules[i] = DataParser.ParseByte(unparsedData, ref index);
            }

            for (int i = 0; i < 8; i++)
            {
                int value = DataParser.ParseByte(unparsedData, ref index);
                for (int j = 0; j < 8; j++)
                {
                    // Floor i*8+j is bit 7-j of byte i, most significant bit first. For example,
                    // byte 0xA0 at i = 0 sets floors 0 and 2 and clears the other six.
                    this.Floors[i * 8 + j] = ((value & (0x01 << (0x07 - j))) != 0);
                }
            }

            this.Description = DataParser.ParseString(unparsedData, ref index, DESCRIPTION_LENGTH);

            return index;
        }

        protected override string FormatData()
        {
            StringBuilder sb = new StringBuilder();
            
            sb.Append(base.FormatData());
            sb.Append(DataFormatter.FormatByte((byte)this.RecordStatus));
            sb.Append("00");

            for (int i = 0; i < SCHEDULE_COUNT; i++)
            {
                sb.Append(DataFormatter.FormatByte(Schedules[i]));
            }

            for (int i = 0; i < 8; i++)
            {
                byte value = 0;
                for (int j = 0; j < 8; j++)
                {
                    if (Floors[i * 8 + j])
                    {
                        // The inverse of the unpacking in ParseData, so floors round-trip in the
                        // same bit positions.
                        value |= (byte)(0x01 << (0x07 - j));
                    }
                    
                }
                sb.Append(DataFormatter.FormatByte(value));
            }
            sb.Append(DataFormatter.FormatString(Description, DESCRIPTION_LENGTH));

            return sb.ToString();
        }
    }
}
