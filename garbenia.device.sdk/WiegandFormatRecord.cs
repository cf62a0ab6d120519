/*
 * Holds one Wiegand format table record: total bits, three option flags, the start bit and length
 * of the site and card codes, two 8-byte bit masks and a description. ParseData and FormatData
 * handle these fields in the same order after the base record data. The three bools are packed
 * into one 16-bit flags word.
 */
using System;
using System.Linq;
using System.Text;

namespace garbenia.device.sdk {
    public class WiegandFormatRecord : RecordResponse {
        /// <summary>
        /// Each mask holds 8 bytes, so it covers 64 bit positions.
        /// </summary>
        private const int NUMBER_BIT_FLAG_BYTES = 8;
        private const int DESCRIPTION_LENGTH = 20;

        /// <summary>
        /// Only the references are readonly; ParseData and callers fill the bytes in place.
        /// </summary>
        public readonly byte[] EvenBitMask = new byte[NUMBER_BIT_FLAG_BYTES];
        public readonly byte[] OddBitMask = new byte[NUMBER_BIT_FLAG_BYTES];
        
        public WiegandFormatRecord() {
            TableID = TableIndex.WiegandFormat;
            // The fields after the base data count 1 + 1 + 2 + 4 + 8 + 8 + 20 = 44: status, total
            // bits, flags word, the four start and length bytes, both masks and the description.
            RecordLength = 44;
        }

        public WiegandFormatRecord(Message source) : base(source) { }

        public RecordStatus RecordStatus {
            get;
            set;
        }

        public byte TotalBits {
            get;
            set;
        }

        public bool ParityEnabled {
            get;
            set;
        }

        public bool Bidirectional {
            get;
            set;
        }

        public bool InterpretPIN {
            get;
            set;
        }

        public byte SiteCodeStartBit {
            get;
            set;
        }

        public byte SiteCodeLength {
            get;
            set;
        }

        public byte CardCodeStartBit {
            get;
            set;
        }

        public byte CardCodeLength {
            get;
            set;
        }

        /// <summary>
        /// The property has no length check; the width of 20 applies only when the field is written
        /// or read.
        /// </summary>
        public string Description {
            get;
            set;
        }

        protected override int ParseData(string unparsedData) {
            int start = base.ParseData(unparsedData);

            RecordStatus = (RecordStatus)DataParser.ParseByte(unparsedData, ref start);
            TotalBits = DataParser.ParseByte(unparsedData, ref start);

            // Each bool is true when its mask bit is set. Other bits in the word are not kept, so
            // a parse followed by a format writes them as 0.
            WiegandFormatFlags Flags = (WiegandFormatFlags)DataParser.ParseUInt16(unparsedData, ref start, true);
            ParityEnabled = ((((UInt16)Flags& (UInt16)WiegandFormatFlags.ParityEnabled)) == 0 ? false : true);
            Bidirectional = ((((UInt16)Flags & (UInt16)WiegandFormatFlags.Bidirectional)) == 0 ? false : true);
            InterpretPIN = ((((UInt16)Flags & (UInt16)WiegandFormatFlags.InterpretPIN)) == 0 ? false : true);

            SiteCodeStartBit = DataParser.ParseByte(unparsedData, ref start);
            SiteCodeLength = DataParser.ParseByte(unparsedData, ref start);
            CardCodeStartBit = DataParser.ParseByte(unparsedData, ref start);
            CardCodeLength = DataParser.ParseByte(unparsedData, ref start);

            // Even mask bytes are read before odd ones, matching FormatData.
            for(int bitMask = 0; bitMask < NUMBER_BIT_FLAG_BYTES; bitMask++){
                EvenBitMask[bitMask] = DataParser.ParseByte(unparsedData, ref start);
            }
            for(int bitMask = 0; bitMask < NUMBER_BIT_FLAG_BYTES; bitMask++){
                OddBitMask[bitMask] = DataParser.ParseByte(unparsedData, ref start);
            }

            Description = DataParser.ParseString(unparsedData, ref start, DESCRIPTION_LENGTH);

            return start;
        }

        protected override string FormatData() {
            StringBuilder data = new StringBuilder();

            data.Append(base.FormatData());

            data.Append(DataFormatter.FormatByte((byte)RecordStatus));
            data.Append(DataFormatter.FormatByte(TotalBits));

            // Starts from the ParityEnabled bit or 0, then ORs in the other two flags.
            WiegandFormatFlags flags = (ParityEnabled ? WiegandFormatFlags.ParityEnabled : 0);
            flags |= (Bidirectional ? WiegandFormatFlags.Bidirectional : 0);
            flags |= (InterpretPIN ? WiegandFormatFlags.InterpretPIN : 0);
            data.Append(DataFormatter.FormatUInt16((UInt16)flags, true));

            data.Append(DataFormatter.FormatByte(SiteCodeStartBit));
            data.Append(DataFormatter.FormatByte(SiteCodeLength));
            data.Append(DataFormatter.FormatByte(CardCodeStartBit));
            data.Append(DataFormatter.FormatByte(CardCodeLength));
            for(int bitMask = 0; bitMask < EvenBitMask.Length; bitMask++){
                data.Append(DataFormatter.FormatByte(EvenBitMask[bitMask]));
            }
            for(int bitMask = 0; bitMask < OddBitMask.Length; bitMask++){
                data.Append(DataFormatter.FormatByte(OddBitMask[bitMask]));
            }
            data.Append(DataFormatter.FormatString(Description, DESCRIPTION_LENGTH));

            return data.ToString();
        }
    }
}
