/*
 * Defines device protocol messages and records that convert between typed properties and strings
 * of uppercase hex characters, plus the DataFormatter helpers they use to write values. Each class
 * writes its payload in FormatData and reads it back in ParseData, with the fields in the same
 * order, so the two methods must be changed together. ParseData moves a shared offset forward
 * through DataParser calls, and FormatData appends DataFormatter output to a StringBuilder. Record
 * subclasses first call the base method and continue from its offset or text. Request classes pair
 * their command word with an expected reply word and build the reply object in CreateResponseType.
 */
using System;

namespace garbenia.device.sdk
{
  /// <summary>
  /// Point record with five 16-bit values after the base point fields, all written with
  /// reverseBytes set to true.
  /// </summary>
  public class OutputRecord : PointRecord
  {
    /// <summary>
    /// Copied into RecordLength by the parameterless constructor only; the Message-based
    /// constructor leaves the length to the base.
    /// </summary>
    private const ushort RECORD_LENGTH = 28;
    private const PointFlagMasks IPOINT_FLAG_OUTPUT =
      PointFlagMasks.IPOINT_FLAG_INITIAL_FORCE_EVENT_EN |
      PointFlagMasks.IPOINT_FLAG_POINT_ENABLED |
      PointFlagMasks.IPOINT_FLAG_INITIAL_POINT_FORCE_EVENT;
    /// <summary>
    /// Builds a new output point to send, with the output flag set, the Output point type and the
    /// fixed record length.
    /// </summary>
    public OutputRecord()
      : base()
    {
      this.Flags = IPOINT_FLAG_OUTPUT;
      this.PointType = PointType.Output;
      this.RecordLength = RECORD_LENGTH;
    }

    public OutputRecord(Message source) : base(source) { }

    /// <summary>
    /// Reads the five values in the same order that FormatData writes them, starting at the offset
    /// where the base point fields end.
    /// </summary>
    protected override int ParseData(string unparsedData)
    {
      int offset = base.ParseData(unparsedData);
      this.SubscriberPointID = DataParser.ParseUInt16(unparsedData, ref offset, true);
      this.PublisherPointID = DataParser.ParseUInt16(unparsedData, ref offset, true);
      // The cast keeps any 16-bit value, including one that matches no named OutputMode member.
      this.Mode = (OutputMode)DataParser.ParseUInt16(unparsedData, ref offset, true);
      this.Delay = DataParser.ParseUInt16(unparsedData, ref offset, true);
      this.Number = DataParser.ParseUInt16(unparsedData, ref offset, true);
      return offset;
    }

    /// <summary>
    /// Base point text first, then the five values, so a string made here parses back through
    /// ParseData at the same offsets.
    /// </summary>
    protected override string FormatData()
    {
      System.Text.StringBuilder formattedMessage = new System.Text.StringBuilder();
      formattedMessage.Append(base.FormatData());
      formattedMessage.Append(DataFormatter.FormatUInt16(this.SubscriberPointID, true));
      formattedMessage.Append(DataFormatter.FormatUInt16(this.PublisherPointID, true));
      formattedMessage.Append(DataFormatter.FormatUInt16((ushort)this.Mode, true));
      formattedMessage.Append(DataFormatter.FormatUInt16(this.Delay, true));
      formattedMessage.Append(DataFormatter.FormatUInt16(this.Number, true));
      return formattedMessage.ToString();
    }

    public ushort SubscriberPointID { get; set; }

    public ushort PublisherPointID { get; set; }

    public OutputMode Mode { get; set; }

    public ushort Delay { get; set; }

    public ushort Number { get; set; }
  }

  /// <summary>
  /// Reply carrying the device network settings: a DHCP flag byte, four gateway bytes, four subnet
  /// mask bytes, then three 16-bit values that are not byte-reversed.
  /// </summary>
  public class NetworkInformation : Message
  {
    private const string COMMAND = "NET";

    /// <summary>
    /// Gateway and SubnetMask need no setup here because their arrays start as four zero bytes.
    /// </summary>
    public NetworkInformation()
      : base()
    {
      this.DHCPEnabled = false;
      this.TCPPort = 0;
      this.UDPPort = 0;
      this.UDPClient = 0;
    }
    
    public NetworkInformation(Message source) : base(source) { }

    public static string CommandWord { get { return COMMAND; } }

    public override string Command { get { return NetworkInformation.CommandWord; } }

    /// <summary>
    /// Starts at offset 0 rather than at a base offset, so the payload consists only of these
    /// fields.
    /// </summary>
    protected override int ParseData(string unparsedData)
    {
      int offset = 0;
      // Any nonzero byte reads as true, so a received 02 parses as enabled and is later written
      // back as 01.
      this.DHCPEnabled = DataParser.ParseByte(unparsedData, ref offset) == 0 ? false : true;
      for (int groupIndex = 0; groupIndex < 4; groupIndex++)
        this.Gateway[groupIndex] = DataParser.ParseByte(unparsedData, ref offset);
      for (int groupIndex = 0; groupIndex < 4; groupIndex++)
        this.SubnetMask[groupIndex] = DataParser.ParseByte(unparsedData, ref offset);
      // These ports use reverseBytes set to false, unlike the 16-bit fields of the record classes
      // in this file.
      this.TCPPort = DataParser.ParseUInt16(unparsedData, ref offset, false);
      this.UDPPort = DataParser.ParseUInt16(unparsedData, ref offset, false);
      this.UDPClient = DataParser.ParseUInt16(unparsedData, ref offset, false);
      return offset;
    }

    protected override string FormatData()
    {
      System.Text.StringBuilder formattedMessage = new System.Text.StringBuilder();
      formattedMessage.Append(this.DHCPEnabled ? "01" : "00");
      for (int groupIndex = 0; groupIndex < 4; groupIndex++)
        formattedMessage.Append(DataFormatter.FormatByte(this.Gateway[groupIndex]));
      for (int groupIndex = 0; groupIndex < 4; groupIndex++)
        formattedMessage.Append(DataFormatter.FormatByte(this.SubnetMask[groupIndex]));
      formattedMessage.Append(DataFormatter.FormatUInt16(this.TCPPort, false));
      formattedMessage.Append(DataFormatter.FormatUInt16(this.UDPPort, false));
      formattedMessage.Append(DataFormatter.FormatUInt16(this.UDPClient, false));
      return formattedMessage.ToString();
    }
    
    public bool DHCPEnabled { get; set; }

    /// <summary>
    /// The references are readonly but the contents are not: callers and ParseData write the four
    /// octets in place, and index 0 is the first byte on the wire.
    /// </summary>
    public readonly byte[] Gateway = new byte[4];
    public readonly byte[] SubnetMask = new byte[4];

    public ushort TCPPort { get; set; }

    public ushort UDPPort { get; set; }

    public ushort UDPClient { get; set; }
  }

  /// <summary>
  /// Request with no payload of its own whose reply is an OK response.
  /// </summary>
  public class GlobalAntipassbackReset : RequestMessage
  {
    private const string COMMAND = "GAR";

    public static string CommandWord { get { return COMMAND; } }

    public static string ResponseWord { get { return OKResponse.CommandWord; } }

    public override string Command { get { return GlobalAntipassbackReset.CommandWord; } }

    public override string ExpectedResponse { get { return GlobalAntipassbackReset.ResponseWord; } }

    /// <summary>
    /// Builds the reply from the received message's RawBytes, while GetNetworkInformation passes
    /// the whole Message.
    /// </summary>
    public override Message CreateResponseType(Message source) { return new OKResponse(source.RawBytes); }

    public GlobalAntipassbackReset()
      : base()
    {
    }
  }

  /// <summary>
  /// Asks for the network settings; the reply word is NetworkInformation's command word.
  /// </summary>
  public class GetNetworkInformation : RequestMessage
  {
    private const string COMMAND = "GNI";

    public static string CommandWord { get { return COMMAND; } }

    public static string ResponseWord { get { return NetworkInformation.CommandWord; } }

    public override string Command { get { return GetNetworkInformation.CommandWord; } }

    public override string ExpectedResponse { get { return GetNetworkInformation.ResponseWord; } }

    /// <summary>
    /// Hands the received message to NetworkInformation's Message constructor, which produces the
    /// typed settings.
    /// </summary>
    public override Message CreateResponseType(Message source) { return new NetworkInformation(source); }

    public GetNetworkInformation()
      : base()
    {
    }
  }

  /// <summary>
  /// Request to remove one record, named by table and record ID, together with a one-byte
  /// confirmation code; the expected reply is a ConfirmRecordChange.
  /// </summary>
  public class DeleteRecord : RequestMessage
  {
    private const string COMMAND = "DEL";

    /// <summary>
    /// Initializes a new instance of the DeleteRecord class
    /// </summary>
    public DeleteRecord()
      : base()
    {
      // Random.Next(1, 255) excludes its upper bound, so the code falls between 1 and 254 and is
      // never 0 or 255.
      Random randomGenerator = new Random();
      this.ConfirmationCode = (byte)randomGenerator.Next(1, 255);
      this.TableID = TableIndex.Point;
      this.RecordID = 0;
    }
    
    /// <summary>
    /// Leaves ConfirmationCode, TableID and RecordID to the base; only the other two constructors
    /// draw a random code.
    /// </summary>
    public DeleteRecord(Message source) : base(source) { }
    
    /// <summary>
    /// Takes the table and record from a record that was already read, so callers can delete it
    /// without copying the IDs by hand.
    /// </summary>
    public DeleteRecord(RecordResponse record)
    {
      Random randomGenerator = new Random();
      this.ConfirmationCode = (byte)randomGenerator.Next(1, 255);
      this.TableID = record.TableID;
      this.RecordID = record.RecordID;
    }

    public static string CommandWord { get { return COMMAND; } }

    public static string ResponseWord { get { return ConfirmRecordChange.CommandWord; } }

    public override string Command { get { return CommandWord; } }

    public override string ExpectedResponse { get { return ResponseWord; } }

    public override Message CreateResponseType(Message source) { return new ConfirmRecordChange(source); }

    /// <summary>
    /// Writes no base text, so the payload is exactly four bytes. For example, code 0x2A, a table
    /// whose value is 3 and record 0x0105 give "2A030105", because the record ID is not
    /// byte-reversed.
    /// </summary>
    protected override string FormatData()
    {
      System.Text.StringBuilder formattedMessage = new System.Text.StringBuilder();
      formattedMessage.Append(DataFormatter.FormatByte(this.ConfirmationCode));
      formattedMessage.Append(DataFormatter.FormatByte((byte)this.TableID));
      formattedMessage.Append(DataFormatter.FormatUInt16(this.RecordID, false));
      return formattedMessage.ToString();
    }

    /// <summary>
    /// Reads back the same four bytes in the same order as FormatData.
    /// </summary>
    protected override int ParseData(string unparsedString)
    {
      int offset = 0;
      this.ConfirmationCode = DataParser.ParseByte(unparsedString, ref offset);
      this.TableID = (TableIndex)DataParser.ParseByte(unparsedString, ref offset);
      this.RecordID = DataParser.ParseUInt16(unparsedString, ref offset, false);
      return offset;
    }

    public byte ConfirmationCode { get; set; }
    /// <summary>
    /// Specifies the table that contains the record that you wish to alter
    /// </summary>
    public TableIndex TableID { get; set; }
    /// <summary>
    /// Specifies the record that you wish to delete in the given table.
    /// </summary>
    public UInt16 RecordID { get; set; }
  }

  /// <summary>
  /// Request that empties the cardholder table; both constructors raise MaximumExecutionTime, so
  /// callers wait longer for the OK reply.
  /// </summary>
  public class ClearCardholderTable : RequestMessage
  {
    private const string COMMAND = "CLC";

    public ClearCardholderTable()
      : base()
    {
      this.MaximumExecutionTime = 60000; // 1 minute
    }
    
    public ClearCardholderTable(Message source) : base(source) { this.MaximumExecutionTime = 60000; } // 1 minute

    public override string Command { get { return COMMAND; } }

    public static string ResponseWord { get { return OKResponse.CommandWord; } }

    public override string ExpectedResponse { get { return OKResponse.CommandWord; } }

    /// <summary>
    /// Like GlobalAntipassbackReset, builds the OK reply from the received raw bytes.
    /// </summary>
    public override Message CreateResponseType(Message source) { return new OKResponse(source.RawBytes); }
    
    public static string CommandWord { get { return COMMAND; } }
  }

  /// <summary>
  /// Update message for a privilege group record. After the base update fields it holds a status
  /// byte, one zero byte, eight schedule bytes, 64 floor flags packed into eight bytes, and a fixed
  /// 26-character description.
  /// </summary>
  public class UpdatePrivilegeGroupRecord : UpdateRecord
  {
    private const int FLOOR_COUNT = 64;
    private const int SCHEDULE_COUNT = 8;
    private const byte RECORD_LENGTH = 44;

    /// <summary>
    /// Fixed width of the description in bytes; longer text is cut and shorter text is padded with
    /// zero bytes by FormatString.
    /// </summary>
    private const int DESCRIPTION_LENGTH = 26;

    public UpdatePrivilegeGroupRecord()
      : base()
    {
      this.Description = null;
      this.RecordStatus = RecordStatus.Active;
      this.TableID = TableIndex.PrivilegeGroup;
      this.RecordLength = RECORD_LENGTH;
    }

    /// <summary>
    /// Forces TableID after the base constructor has run, so an instance built from a message
    /// always targets the privilege group table.
    /// </summary>
    public UpdatePrivilegeGroupRecord(Message source) : base(source) 
    {
      this.TableID = TableIndex.PrivilegeGroup;
    }
    
    /// <summary>
    /// Copies element by element because Schedules and Floors are readonly arrays that cannot be
    /// replaced; the source record must hold at least 8 schedules and 64 floors.
    /// </summary>
    public UpdatePrivilegeGroupRecord(PrivilegeGroupRecord record)
      : base(record)
    {
      this.Description = record.Description;
      for (int index = 0; index < SCHEDULE_COUNT; index++)
        this.Schedules[index] = record.Schedules[index];
      for (int index = 0; index < FLOOR_COUNT; index++)
        this.Floors[index] = record.Floors[index];
      this.RecordStatus = record.RecordStatus;
    }
    
    protected override int ParseData(string unparsedData)
    {
      int offset = base.ParseData(unparsedData);
      this.RecordStatus = (RecordStatus)DataParser.ParseByte(unparsedData, ref offset);
      // This byte is read and dropped; FormatData writes 00 in the same place so that the schedule
      // bytes keep their offsets.
      DataParser.ParseByte(unparsedData, ref offset);
      for (int tz = 0; tz < SCHEDULE_COUNT; tz++)
        this.Schedules[tz] = DataParser.ParseByte(unparsedData, ref offset);
      // The literal 8 is FLOOR_COUNT divided by 8 bits; changing FLOOR_COUNT without changing this
      // loop would leave floors unread or index past the array.
      for (int floor = 0; floor < 8; floor++)  //64 floors divided by 8 bits per byte
      {
        int floorFlags = DataParser.ParseByte(unparsedData, ref offset);
        for (int bit = 0; bit < 8; bit++) // 8 bits per byte
          this.Floors[floor * 8 + bit] = (floorFlags & (1 << (7 - bit))) != 0;
      }
      this.Description = DataParser.ParseString(unparsedData, ref offset, DESCRIPTION_LENGTH);
      return offset;
    }

    protected override string FormatData()
    {
      System.Text.StringBuilder formattedMessage = new System.Text.StringBuilder();
      formattedMessage.Append(base.FormatData());
      formattedMessage.Append(DataFormatter.FormatByte((byte)this.RecordStatus));
      formattedMessage.Append(DataFormatter.FormatByte(0x00));
      // Writes every element of Schedules in index order, which matches the loop in ParseData.
      foreach (byte tz in this.Schedules)
        formattedMessage.Append(DataFormatter.FormatByte(tz));
      for (int floor = 0; floor < 8; floor++) //64 floors divided by 8 bits per byte
      {
        byte floorFlags = 0x00;
        for (int bit = 0; bit < 8; bit++) // 8 bits per byte
        {
          // Reverses the unpacking in ParseData: Floors[floor*8] becomes bit 7 of each byte, so
          // the packed bytes round-trip unchanged.
          if (this.Floors[floor * 8 + bit] == true)
            floorFlags = (byte)(floorFlags | (1 << (7 - bit)));
        }
        formattedMessage.Append(DataFormatter.FormatByte(floorFlags));
      }
      // A null Description writes 26 zero bytes, because FormatString treats null as empty.
      formattedMessage.Append(DataFormatter.FormatString(this.Description, DESCRIPTION_LENGTH));

      return formattedMessage.ToString();
    }

    public string Description { get; set; }

    public readonly bool[] Floors = new bool[FLOOR_COUNT];

    public readonly byte[] Schedules = new byte[SCHEDULE_COUNT];

    public RecordStatus RecordStatus { get; set; }
  }

  /// <summary>
  /// Update message for an event log entry, with fixed-width fields after the base update fields
  /// and the multi-byte values byte-reversed.
  /// </summary>
  public class UpdateEventLogEntry : UpdateRecord
  {
    /// <summary>
    /// Raw wire value of the event time; ParseData and FormatData use this field directly, so only
    /// the Timestamp property converts it through DataHelper.
    /// </summary>
    private uint timestamp;
    
    public UpdateEventLogEntry()
      : base()
    {
      this.RecordStatus = RecordStatus.Active;
      this.TableID = TableIndex.EventLog;
      // 0x1D is 29.
      this.RecordLength = 0x1D;
    }

    public UpdateEventLogEntry(Message source) : base(source) { }

    /// <summary>
    /// Sets Timestamp through the property, so the DateTime of the record is converted back into
    /// the raw value.
    /// </summary>
    public UpdateEventLogEntry(EventLogRecord record)
      : base(record)
    {
      this.CardCode = record.CardCode;
      this.DeviceID = record.DeviceID;
      this.EventType = record.EventType;
      this.NewStatus = record.NewStatus;
      this.PointID = record.PointID;
      this.PreviousStatus = record.PreviousStatus;
      this.RecordStatus = record.RecordStatus;
      this.SiteCode = record.SiteCode;
      this.Timestamp = record.Timestamp;
      this.TriggerPoint = record.TriggerPoint;
      this.ZoneID = record.ZoneID;
    }
    
    /// <summary>
    /// The field order here must match FormatData exactly, because each read continues from the
    /// offset the previous read left.
    /// </summary>
    protected override int ParseData(string unparsedData)
    {
      int offset = base.ParseData(unparsedData);
      this.RecordStatus = (RecordStatus)DataParser.ParseByte(unparsedData, ref offset);
      this.ZoneID = DataParser.ParseByte(unparsedData, ref offset);
      this.DeviceID = DataParser.ParseUInt16(unparsedData, ref offset, true);
      this.PointID = DataParser.ParseUInt16(unparsedData, ref offset, true);
      this.timestamp = DataParser.ParseUInt32(unparsedData, ref offset, true);
      this.EventType = (EventType)DataParser.ParseUInt16(unparsedData, ref offset, true);
      // The two status bytes are wrapped in PointStatus objects; FormatData writes their Bits
      // back.
      this.PreviousStatus = new PointStatus(DataParser.ParseByte(unparsedData, ref offset));
      this.NewStatus = new PointStatus(DataParser.ParseByte(unparsedData, ref offset));
      this.TriggerPoint = DataParser.ParseUInt16(unparsedData, ref offset, true);
      this.SiteCode = DataParser.ParseUInt32(unparsedData, ref offset, true);
      this.CardCode = DataParser.ParseUInt32(unparsedData, ref offset, true);
      return offset;
    }
    
    protected override string FormatData()
    {
      System.Text.StringBuilder formattedMessage = new System.Text.StringBuilder();
      formattedMessage.Append(base.FormatData());
      formattedMessage.Append(DataFormatter.FormatByte((byte)this.RecordStatus));
      formattedMessage.Append(DataFormatter.FormatByte(this.ZoneID));
      formattedMessage.Append(DataFormatter.FormatUInt16(this.DeviceID, true));
      formattedMessage.Append(DataFormatter.FormatUInt16(this.PointID, true));
      formattedMessage.Append(DataFormatter.FormatUInt32(this.timestamp, true));
      formattedMessage.Append(DataFormatter.FormatUInt16((ushort)this.EventType, true));
      formattedMessage.Append(DataFormatter.FormatByte(this.PreviousStatus.Bits));
      formattedMessage.Append(DataFormatter.FormatByte(this.NewStatus.Bits));
      formattedMessage.Append(DataFormatter.FormatUInt16(this.TriggerPoint, true));
      formattedMessage.Append(DataFormatter.FormatUInt32(this.SiteCode, true));
      formattedMessage.Append(DataFormatter.FormatUInt32(this.CardCode, true));
      return formattedMessage.ToString();
    }

    public RecordStatus RecordStatus { get; set; }

    public uint CardCode { get; set; }

    public ushort DeviceID { get; set; }

    public EventType EventType { get; set; }

    public PointStatus NewStatus { get; set; }

    public ushort PointID { get; set; }

    public PointStatus PreviousStatus { get; set; }

    public uint SiteCode { get; set; }

    /// <summary>
    /// Each get and set converts through DataHelper, so reading the property does not return a
    /// stored DateTime.
    /// </summary>
    public DateTime Timestamp
    {
      get { return DataHelper.UINTToDateTime(this.timestamp); }
      set { this.timestamp = DataHelper.DateTimeToUINT(value); }
    }

    public ushort TriggerPoint { get; set; }

    public byte ZoneID { get; set; }
  }

  /// <summary>
  /// Update message for an anti-passback communication point. It adds no fields, and its default
  /// flags also include INITIAL_TICK_EN, which the output flags in this file lack.
  /// </summary>
  public class UpdateAPBCommunicationRecord : UpdatePointRecord
  {
    private const PointFlagMasks IPOINT_FLAG_APB_PUBLISHER =
      PointFlagMasks.IPOINT_FLAG_INITIAL_TICK_EN |
      PointFlagMasks.IPOINT_FLAG_INITIAL_FORCE_EVENT_EN |
      PointFlagMasks.IPOINT_FLAG_POINT_ENABLED |
      PointFlagMasks.IPOINT_FLAG_INITIAL_POINT_FORCE_EVENT;
    private const byte RECORD_LENGTH = 66;

    public UpdateAPBCommunicationRecord()
      : base()
    {
      this.PointType = PointType.AntiPassbackCommunication;
      this.Flags = IPOINT_FLAG_APB_PUBLISHER;
      this.RecordLength = RECORD_LENGTH;
    }
    
    public UpdateAPBCommunicationRecord(Message source) : base(source) { }
    
    public UpdateAPBCommunicationRecord(APBCommunicationRecord record)
      : base(record)
    {
    }
  }

  /// <summary>
  /// PointStatusChange with a SequenceId added for UDP delivery; SequenceId is not written or read
  /// by any parse or format code.
  /// </summary>
  public class UdpPointStatusChange : PointStatusChange, IUdpTransmittable
  {
    public UdpPointStatusChange()
      : base()
    {
    }
    
    public UdpPointStatusChange(Message source) : base(source) { }
    
    public ushort SequenceId { get; set; }
  }

  /// <summary>
  /// Request that sets the device clock, day-of-week and week numbering, time zone, and daylight
  /// saving start and end rules; the reply must be an OK response.
  /// </summary>
  public class SetTime : RequestMessage
  {
    private const string COMMAND = "STI";
    private const int MAXIMUM_WEEK = 52;
    
    private byte weekOfYear;

    public static string CommandWord { get { return COMMAND; } }

    public static string ResponseWord { get { return OKResponse.CommandWord; } }

    public SetTime() : base() { }
    
    public SetTime(Message source) : base(source) { }

    /// <summary>
    /// Unlike the other requests, checks the reply word and throws ArgumentException on any other
    /// command, so the caller sees a mismatched reply as an exception.
    /// </summary>
    public override Message CreateResponseType(Message source)
    {
      if (source.Command == ResponseWord)
        return new OKResponse(source);
      else
        throw new ArgumentException(string.Format("Command STI received unexpected response {0}, expected {1}", source.Command, ResponseWord), "source");
    }

    public override string Command { get { return SetTime.CommandWord; } }

    public override string ExpectedResponse { get { return ResponseWord; } }

    /// <summary>
    /// The DateTime constructor throws ArgumentOutOfRangeException on impossible values, such as
    /// month 0, so a malformed time field stops parsing before any later field is read.
    /// </summary>
    protected override int ParseData(string unparsedData)
    {
      int offset = 0;
      int month = DataParser.ParseByte(unparsedData, ref offset);
      int day = DataParser.ParseByte(unparsedData, ref offset);
      int year = DataParser.ParseUInt16(unparsedData, ref offset, false);
      int hour = DataParser.ParseByte(unparsedData, ref offset);
      int minute = DataParser.ParseByte(unparsedData, ref offset);
      int second = DataParser.ParseByte(unparsedData, ref offset);
      this.CurrentTime = new DateTime(year, month, day, hour, minute, second);

      int dayOfWeek = DataParser.ParseByte(unparsedData, ref offset);
      // The wire uses 7 for Sunday. It maps to DayOfWeek.Sunday (0), and 1 to 6 cast straight to
      // Monday to Saturday. A wire 0 also yields Sunday, but it is written back as 7.
      this.DayOfWeek = (DayOfWeek)((dayOfWeek == 7) ? 0 : dayOfWeek);
      // Goes through the checked setter, so a received week above 52 throws.
      this.WeekOfYear = DataParser.ParseByte(unparsedData, ref offset);
      // Reinterprets the byte as signed, so 0xFB reads as -5.
      this.TimeZone = (sbyte)DataParser.ParseByte(unparsedData, ref offset);
      // The daylight saving end rule comes before the start rule on the wire; keep that order in
      // both methods.
      this.DSTMode = (DaylightSavingsTimeMethod)DataParser.ParseByte(unparsedData, ref offset);
      this.DSTEndMonth = DataParser.ParseByte(unparsedData, ref offset);
      this.DSTEndOffset = DataParser.ParseByte(unparsedData, ref offset);
      dayOfWeek = DataParser.ParseByte(unparsedData, ref offset);
      this.DSTEndDay = (DayOfWeek)((dayOfWeek == 7) ? 0 : dayOfWeek);
      this.DSTEndHour = DataParser.ParseByte(unparsedData, ref offset);
      this.DSTEndMinute = DataParser.ParseByte(unparsedData, ref offset);
      this.DSTStartMonth = DataParser.ParseByte(unparsedData, ref offset);
      this.DSTStartOffset = DataParser.ParseByte(unparsedData, ref offset);
      dayOfWeek = DataParser.ParseByte(unparsedData, ref offset);
      this.DSTStartDay = (DayOfWeek)((dayOfWeek == 7) ? 0 : dayOfWeek);
      this.DSTStartHour = DataParser.ParseByte(unparsedData, ref offset);
      this.DSTStartMinute = DataParser.ParseByte(unparsedData, ref offset);
      return offset;
    }

    protected override string FormatData()
    {
      System.Text.StringBuilder formattedMessage = new System.Text.StringBuilder();
      // The year is written as a non-reversed 16-bit value, and each of the other clock parts
      // takes one byte.
      formattedMessage.Append(DataFormatter.FormatByte((byte)this.CurrentTime.Month));
      formattedMessage.Append(DataFormatter.FormatByte((byte)this.CurrentTime.Day));
      formattedMessage.Append(DataFormatter.FormatUInt16((ushort)this.CurrentTime.Year, false));
      formattedMessage.Append(DataFormatter.FormatByte((byte)this.CurrentTime.Hour));
      formattedMessage.Append(DataFormatter.FormatByte((byte)this.CurrentTime.Minute));
      formattedMessage.Append(DataFormatter.FormatByte((byte)this.CurrentTime.Second));
      // Reverses the mapping in ParseData: Sunday is written as 7 and other days as their
      // DayOfWeek number.
      formattedMessage.Append(DataFormatter.FormatByte((byte)((this.DayOfWeek == DayOfWeek.Sunday) ? 7 : (int)this.DayOfWeek)));
      formattedMessage.Append(DataFormatter.FormatByte(this.WeekOfYear));
      // Writes the two's-complement byte, so -5 becomes FB.
      formattedMessage.Append(DataFormatter.FormatByte((byte)this.TimeZone));
      formattedMessage.Append(DataFormatter.FormatByte((byte)this.DSTMode));
      formattedMessage.Append(DataFormatter.FormatByte(this.DSTEndMonth));
      formattedMessage.Append(DataFormatter.FormatByte(this.DSTEndOffset));
      formattedMessage.Append(DataFormatter.FormatByte((byte)((this.DSTEndDay == DayOfWeek.Sunday) ? 7 : (int)this.DSTEndDay)));
      formattedMessage.Append(DataFormatter.FormatByte(this.DSTEndHour));
      formattedMessage.Append(DataFormatter.FormatByte(this.DSTEndMinute));
      formattedMessage.Append(DataFormatter.FormatByte(this.DSTStartMonth));
      formattedMessage.Append(DataFormatter.FormatByte(this.DSTStartOffset));
      formattedMessage.Append(DataFormatter.FormatByte((byte)((this.DSTStartDay == DayOfWeek.Sunday) ? 7 : (int)this.DSTStartDay)));
      formattedMessage.Append(DataFormatter.FormatByte(this.DSTStartHour));
      formattedMessage.Append(DataFormatter.FormatByte(this.DSTStartMinute));
      return formattedMessage.ToString();
    }

    public DateTime CurrentTime { get; set; }

    public DayOfWeek DayOfWeek { get; set; }

    /// <summary>
    /// Accepts 0 to 52; the backing field starts at 0 until it is set.
    /// </summary>
    public byte WeekOfYear
    {
      get { return this.weekOfYear; }
      set 
      {
        if (value > MAXIMUM_WEEK) throw new ArgumentOutOfRangeException();
        this.weekOfYear = value;
      }
    }

    public sbyte TimeZone { get; set; }

    public DaylightSavingsTimeMethod DSTMode { get; set; }

    public byte DSTEndMonth { get; set; }

    public byte DSTEndOffset { get; set; }

    public DayOfWeek DSTEndDay { get; set; }

    public byte DSTEndHour { get; set; }

    public byte DSTEndMinute { get; set; }

    public byte DSTStartMonth { get; set; }

    public byte DSTStartOffset { get; set; }

    public DayOfWeek DSTStartDay { get; set; }

    public byte DSTStartHour { get; set; }

    public byte DSTStartMinute { get; set; }
  }

  /// <summary>
  /// Schedule record holding a status byte, one pad byte, a reversed 16-bit first range value and
  /// an 18-character description after the base record fields.
  /// </summary>
  public class ScheduleRecord : RecordResponse
  {
    private const int DESCRIPTION_LENGTH = 18;
    
    public ScheduleRecord()
      : base()
    {
    }
    
    public ScheduleRecord(Message source) : base(source) { }
    
    protected override int ParseData(string unparsedData)
    {
      int offset = base.ParseData(unparsedData);
      this.RecordStatus = (RecordStatus)DataParser.ParseByte(unparsedData, ref offset);
      // Skips two characters without reading, which is the single pad byte that FormatData writes
      // as 00.
      offset += 2; // A PAD
      this.FirstRange = DataParser.ParseUInt16(unparsedData, ref offset, true);
      this.Description = DataParser.ParseString(unparsedData, ref offset, DESCRIPTION_LENGTH);
      return offset;
    }

    protected override string FormatData()
    {
      System.Text.StringBuilder formattedMessage = new System.Text.StringBuilder();
      formattedMessage.Append(base.FormatData());
      formattedMessage.Append(DataFormatter.FormatByte((byte)this.RecordStatus));
      formattedMessage.Append(DataFormatter.FormatByte(0x00)); // A PAD
      formattedMessage.Append(DataFormatter.FormatUInt16(this.FirstRange, true));
      formattedMessage.Append(DataFormatter.FormatString(this.Description, DESCRIPTION_LENGTH));
      return formattedMessage.ToString();
    }
    
    public ushort FirstRange { get; set; }

    public string Description { get; set; }

    public RecordStatus RecordStatus { get; set; }
  }

  /// <summary>
  /// Opening query that sends an encryption flag and a UDP event port and expects a welcome
  /// response.
  /// </summary>
  public class QueryRequest : RequestMessage
  {
    private const string COMMAND = "QRY";

    public static string CommandWord { get { return COMMAND; } }

    public static string ResponseWord { get { return WelcomeResponse.CommandWord; } }

    public QueryRequest() : base() { }
    
    public QueryRequest(Message source) : base(source) { }

    public QueryRequest(bool useEncryption) : base() { this.UseEncryption = useEncryption; }

    public QueryRequest(bool useEncryption, UInt16 udpEventPort) : base() { this.UseEncryption = useEncryption; this.UDPEventPort = udpEventPort; }

    public override Message CreateResponseType(Message source) { return new WelcomeResponse(source); }

    public bool UseEncryption { get; set; }

    public UInt16 UDPEventPort { get; set; }

    protected override string FormatData()
    {
      // Formats directly instead of through DataFormatter, with the flag as two hex digits and the
      // port as four non-reversed digits. For example, encryption on with port 0x1F90 gives
      // "011F90".
      return string.Format("{0:X2}{1:X4}", this.UseEncryption ? 1 : 0, this.UDPEventPort);
    }

    protected override int ParseData(string unparsedString)
    {
      int offset = 0;
      this.UseEncryption = DataParser.ParseByte(unparsedString, ref offset) == 0 ? false : true;
      this.UDPEventPort = DataParser.ParseUInt16(unparsedString, ref offset, false);
      // The offset returned here comes from base.ParseData over the whole string, not from the two
      // reads above.
      return base.ParseData(unparsedString);
    }

    public override string Command { get { return QueryRequest.CommandWord; } }

    public override string ExpectedResponse { get { return ResponseWord; } }
  }

  /// <summary>
  /// Point record holding 24 terms, each stored as a 16-bit value whose top bit marks the term as
  /// inverted.
  /// </summary>
  public class MinTermRecord : PointRecord
  {
    private const int RECORD_LENGTH = 66;
    private const int TERM_COUNT = 24;
    /// <summary>
    /// Top bit of a wire term is the invert flag, and the low 15 bits are the term value kept in
    /// Terms.
    /// </summary>
    private const ushort INVERT_FLAG = 0x8000;
    private const ushort TERM_MASK = 0x7FFF;
    private const PointFlagMasks IPOINT_FLAG_MINTERM =
      PointFlagMasks.IPOINT_FLAG_INITIAL_POLL_EVENT_EN |
      PointFlagMasks.IPOINT_FLAG_INITIAL_FORCE_EVENT_EN |
      PointFlagMasks.IPOINT_FLAG_POINT_ENABLED |
      PointFlagMasks.IPOINT_FLAG_INITIAL_POINT_FORCE_EVENT;

    public readonly bool[] InvertTerms = new bool[TERM_COUNT];
    public readonly ushort[] Terms = new ushort[TERM_COUNT];

    public MinTermRecord()
      : base()
    {
      this.Flags = IPOINT_FLAG_MINTERM;
      this.PointType = PointType.MinTerm;
      this.RecordLength = RECORD_LENGTH;
    }
    
    public MinTermRecord(Message source) : base(source) { }
    
    protected override int ParseData(string unparsedData)
    {
      int offset = base.ParseData(unparsedData);
      for (int index = 0; index < TERM_COUNT; index++)
      {
        this.Terms[index] = DataParser.ParseUInt16(unparsedData, ref offset, true);
        // Splits each wire value, so 0x8005 gives InvertTerms true and Terms 5, while 0x0005 gives
        // false and 5.
        this.InvertTerms[index] = (this.Terms[index] & INVERT_FLAG) != 0 ? true : false;
        this.Terms[index] = (ushort)(this.Terms[index] & TERM_MASK);
      }
      return offset;
    }
    
    protected override string FormatData()
    {
      // 200 is only the starting capacity; the builder grows if the base text makes the result
      // longer.
      System.Text.StringBuilder formattedMessage = new System.Text.StringBuilder(200);
      formattedMessage.Append(base.FormatData());
      for (int index = 0; index < TERM_COUNT; index++)
      {
        ushort term = this.Terms[index];
        // Adds the flag back only when InvertTerms is set, which rebuilds the value that ParseData
        // split.
        if (this.InvertTerms[index]) term |= INVERT_FLAG;
        formattedMessage.Append(DataFormatter.FormatUInt16(term, true));
      }
      return formattedMessage.ToString();
    }
  }

  /// <summary>
  /// Turns values into the uppercase hex text that the message FormatData methods append.
  /// </summary>
  internal static class DataFormatter
  {
    /// <summary>
    /// Encodes the text as ASCII, writes each byte as two hex digits, and pads with 00 to exactly
    /// length bytes. For example, "AB" with length 4 gives "41420000". Characters outside ASCII
    /// become 3F ('?').
    /// </summary>
    public static string FormatString(string unformattedString, int length)
    {
      if (unformattedString == null) unformattedString = string.Empty; // A null string should be the same as an empty string
      if (unformattedString.Length > length) unformattedString = unformattedString.Substring(0, length);
      System.Text.StringBuilder formattedStringBuilder = new System.Text.StringBuilder();
      byte[] buffer = System.Text.Encoding.ASCII.GetBytes(unformattedString);
      int index = 0;
      while (index < buffer.Length && index < length)
      {
        formattedStringBuilder.Append(buffer[index++].ToString("X2"));
      }
      while (index++ < length)
      {
        formattedStringBuilder.Append("00");
      }
      return formattedStringBuilder.ToString();
    }

    /// <summary>
    /// Writes a one-byte hex length followed by the text itself, not hex-encoded. For example,
    /// "abc" gives "03abc", and null or empty gives "00". Convert.ToByte throws OverflowException
    /// when the text is longer than 255 characters.
    /// </summary>
    public static string FormatVariableString(string unformattedString)
    {
      if (string.IsNullOrEmpty(unformattedString)) return "00";
      return FormatByte(Convert.ToByte(unformattedString.Length)) + unformattedString;
    }

    /// <summary>
    /// Eight hex digits. With reverseBytes set, the text goes through DataHelper.ReverseBytes
    /// before it is returned.
    /// </summary>
    public static string FormatUInt32(uint value, bool reverseBytes)
    {
      string valueString = value.ToString("X8");
      if (!reverseBytes) return valueString;
      return DataHelper.ReverseBytes(valueString);
    }

    /// <summary>
    /// Negative values print as two's complement, so -1 gives "FFFFFFFF".
    /// </summary>
    public static string FormatInt32(int value, bool reverseBytes)
    {
      string valueString = value.ToString("X8");
      if (!reverseBytes) return valueString;
      return DataHelper.ReverseBytes(valueString);
    }

    /// <summary>
    /// The only formatter here with a default for reverseBytes, which is true, so calls that leave
    /// it out get the reversed form.
    /// </summary>
    public static string FormatUInt16(ushort value, bool reverseBytes = true)
    {
      string valueString = value.ToString("X4");
      if (!reverseBytes) return valueString;
      return DataHelper.ReverseBytes(valueString);
    }

    /// <summary>
    /// Negative values print as two's complement, so -1 gives "FFFF".
    /// </summary>
    public static string FormatInt16(short value, bool reverseBytes)
    {
      string valueString = value.ToString("X4");
      if (!reverseBytes) return valueString;
      return DataHelper.ReverseBytes(valueString);
    }

    public static string FormatByte(byte value) { return value.ToString("X2"); }

    /// <summary>
    /// Pads shorter PINs on the right with F to six characters, so "123" gives "123FFF". Longer
    /// PINs are returned unchanged, and null or empty gives "000000".
    /// </summary>
    public static string FormatPIN(string PIN)
    {
      if (string.IsNullOrEmpty(PIN)) return "000000";
      else
      {
        string filledPIN = PIN;
        while (filledPIN.Length < 6) filledPIN += 'F';
        return filledPIN;
      }
    }

    /// <summary>
    /// X12 sets a minimum of 12 digits, six bytes, so values that need more than 48 bits produce a
    /// longer string.
    /// </summary>
    public static string FormatSerialNumber(ulong value, bool reverseBytes)
    {
      string valueString = value.ToString("X12");
      if (!reverseBytes)
        return valueString;
      else
        return DataHelper.ReverseBytes(valueString);
    }
  }
}
