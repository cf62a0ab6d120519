/*
 * Point record update for a card reader. After the base point fields the data carries subscriber,
 * reader mode, zone and direction as UInt16 values, then keypad mode and keypad schedule as single
 * bytes. ParseData and FormatData follow that order, which differs from the order the properties
 * are declared in. The default constructor sets an inward reader in reader mode with the keypad
 * disabled, plus the enabled and initial force event flags, and the CardReaderRecord constructor
 * copies the six reader values from the source record.
 */
using System;
using System.Text;


namespace garbenia.device.sdk
{
    public class UpdateCardReader : UpdatePointRecord
    {
        #region Constructors

        public UpdateCardReader()
            : base()
        {
            Direction = CardReaderDirection.In;
            this.KeypadMode=KeypadMode.Disabled;
            Mode = CardReaderMode.Reader;
            Flags = IPOINT_FLAG_READER;
            PointType = PointType.Cardreader;
            // The record length is set only here; the other constructors leave it to the base
            // class.
            RecordLength = 66;
        }

        public UpdateCardReader(Message source) : base(source)
		{}

        public UpdateCardReader(CardReaderRecord record) : base(record)
        {
            Direction = record.Direction;
            KeypadMode = record.KeypadMode;
            KeypadSchedule = record.KeypadSchedule;
            Mode = record.Mode;
            Subscriber = record.Subscriber;
            Zone = record.Zone;
        }
        #endregion

        #region Constants

        const PointFlagMasks IPOINT_FLAG_READER = PointFlagMasks.IPOINT_FLAG_POINT_ENABLED |
                                                  PointFlagMasks.IPOINT_FLAG_INITIAL_FORCE_EVENT_EN |
                                                  PointFlagMasks.IPOINT_FLAG_INITIAL_POINT_FORCE_EVENT;
        #endregion

        #region Public Properites

        public CardReaderDirection Direction
        {
            get;
            set;
        }

        public KeypadMode KeypadMode
        {
            get;
            set;
        }

        public Byte KeypadSchedule
        {
            get;
            set;
        }

        public CardReaderMode Mode
        {
            get;
            set;
        }

        public UInt16 Subscriber
        {
            get;
            set;
        }

        public UInt16 Zone 
        {
            get;
            set;
        }
        #endregion

        #region Message override methods

        protected override Int32 ParseData(String unparsedData)
        {
            Int32 currentOffSet = base.ParseData(unparsedData);
            Subscriber = DataParser.ParseUInt16(unparsedData, ref currentOffSet, true);
            // Mode and Direction are read as UInt16 and cast without a range check, so values with
            // no named member survive a parse and format.
            Mode = (CardReaderMode)DataParser.ParseUInt16(unparsedData, ref currentOffSet, true);
            Zone = DataParser.ParseUInt16(unparsedData, ref currentOffSet, true);
            Direction = (CardReaderDirection)DataParser.ParseUInt16(unparsedData, ref currentOffSet, true);
            // Keypad mode and schedule are single bytes, unlike the UInt16 fields before them.
            KeypadMode = (KeypadMode)DataParser.ParseByte(unparsedData, ref currentOffSet);
            KeypadSchedule = DataParser.ParseByte(unparsedData, ref currentOffSet);
            return currentOffSet;

        }

        protected override String FormatData()
        {
            StringBuilder message = new StringBuilder(200);
            message.Append(base.FormatData());
            message.Append(DataFormatter.FormatUInt16(Subscriber, true));
            message.Append(DataFormatter.FormatUInt16((UInt16)Mode, true));
            message.Append(DataFormatter.FormatUInt16(Zone, true));
            message.Append(DataFormatter.FormatUInt16((UInt16)Direction, true));
            message.Append(DataFormatter.FormatByte((byte)KeypadMode));
            message.Append(DataFormatter.FormatByte(KeypadSchedule));
            return message.ToString();
        }
        #endregion
    }
}
