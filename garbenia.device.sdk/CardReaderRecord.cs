/*
 * Card reader point record that adds subscriber, mode, zone, direction and keypad settings after
 * the shared point fields. ParseData and FormatData each handle the base record first and then
 * these six fields in one fixed order. The two methods must change together so that text written
 * by one is read back the same by the other.
 */
using System;
using System.Linq;
using System.Text;

namespace garbenia.device.sdk
{
  public class CardReaderRecord : PointRecord
  {
    const PointFlagMasks IPOINT_FLAG_READER = PointFlagMasks.IPOINT_FLAG_INITIAL_FORCE_EVENT_EN | PointFlagMasks.IPOINT_FLAG_POINT_ENABLED | PointFlagMasks.IPOINT_FLAG_INITIAL_POINT_FORCE_EVENT;


    /// <summary>
    /// Defaults describe an inbound reader with its keypad disabled. The implicit base constructor
    /// has already set the table, device ID, status and record status.
    /// </summary>
    public CardReaderRecord()
    {
      Direction = CardReaderDirection.In;
      KeypadMode = KeypadMode.Disabled;
      Mode = CardReaderMode.Reader;
      Flags = IPOINT_FLAG_READER;
      PointType = PointType.Cardreader;
      RecordLength = 66;
    }

    /// <summary>
    /// The base copy assigns Data, which dispatches to this class's ParseData, so the reader fields
    /// are filled as well as the point fields.
    /// </summary>
    public CardReaderRecord(Message source)
      : base(source)
    {
    }

    protected override int ParseData(string unparsedData)
    {
      // The base parse returns the offset where the point fields end, and the reader fields are
      // read from there on.
      int currentIndex = base.ParseData(unparsedData);

      Subscriber = DataParser.ParseUInt16(unparsedData, ref currentIndex, true);
      Mode = (CardReaderMode)DataParser.ParseUInt16(unparsedData, ref currentIndex, true);
      Zone = DataParser.ParseUInt16(unparsedData, ref currentIndex, true);
      Direction = (CardReaderDirection)DataParser.ParseUInt16(unparsedData, ref currentIndex, true);

      // Keypad mode and schedule are single bytes, unlike the four 16-bit fields before them.
      KeypadMode = (KeypadMode)DataParser.ParseByte(unparsedData, ref currentIndex);
      KeypadSchedule = DataParser.ParseByte(unparsedData, ref currentIndex);

      return currentIndex;
    }

    protected override string FormatData()
    {
      System.Text.StringBuilder builder = new System.Text.StringBuilder(200);
      // The base point text comes first, and the fields follow in the order ParseData reads them.
      builder.Append(base.FormatData());

      builder.Append(DataFormatter.FormatUInt16(Subscriber, true));
      builder.Append(DataFormatter.FormatUInt16((ushort)Mode, true));
      builder.Append(DataFormatter.FormatUInt16(Zone, true));
      builder.Append(DataFormatter.FormatUInt16((ushort)Direction, true));

      builder.Append(DataFormatter.FormatByte((byte)KeypadMode));
      builder.Append(DataFormatter.FormatByte(KeypadSchedule));

      return builder.ToString();
    }

    /// <value> The direction.</value>
    public CardReaderDirection Direction { get; set; }

    /// <value> The keypad mode.</value>
    public KeypadMode KeypadMode { get; set; }

    /// <value> The keypad schedule.</value>
    public byte KeypadSchedule { get; set; }

    /// <value> The mode.</value>
    public CardReaderMode Mode { get; set; }

    /// <value> The subscriber.</value>
    public ushort Subscriber { get; set; }

    /// <value> The zone.</value>
    public ushort Zone { get; set; }
  }
}
