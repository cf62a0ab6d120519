using System;


namespace garbenia.device.sdk
{
  /// <summary>
  /// Defines a message to update the ranges within the device.  These ranges are sub-records to the schedule definitions.
  /// </summary>
  /// <note>
  /// The definitions of the Schedules utilizes Range UIDs, which are determined during the uploading of Ranges, which also
  /// contain a 'next' field.  The next field for a range contains the next range index definition for the schedule in order to generate the proper in 
  /// set. 0xFFFF means no more ranges defined for the schedule.  All ranges used as a next value will exist within the same slot.  The schedule
  /// will enter into the set if current time is within any of the defined range values.
  /// </note>
  public class UpdateRangeRecord : RequestMessage
  {
    /// <summary>
    /// Requests go out under "ADS". Replies are matched against ConfirmScheduleChange's command
    /// word, not this one.
    /// </summary>
    const string COMMAND = "ADS";

    /// <summary>
    /// Defines the static command word for this message.
    /// </summary>
    public static string CommandWord
    { get { return COMMAND; } }

    /// <summary>
    /// Defines the static command word for a response for this message.
    /// </summary>
    public static string ResponseWord
    { get { return ConfirmScheduleChange.CommandWord; } }

    /// <summary>
    /// ScheduleID, RangeID, DayMask, NextRangeIndex and both times stay zero until they are
    /// assigned.
    /// </summary>
    public UpdateRangeRecord()
    {
      RecordStatus = RecordStatus.Active;
      
      Random rand = new Random();
      // Random.Next excludes its upper bound, so the code is always in 1..254 and never 0 or 255.
      ConfirmationCode = (byte)rand.Next(1, 255);
    }

    public UpdateRangeRecord(Message source)
      : base(source)
    {
    }

    /// <summary>
    /// This does not chain to base(record), and ScheduleID is not copied, so it stays zero until
    /// assigned.
    /// </summary>
    public UpdateRangeRecord(RangeRecord record)
    {
      Random rand = new Random();
      ConfirmationCode = (byte)rand.Next(1, 255);

      RecordStatus = record.RecordStatus;
      DayMask = record.DayMask;
      EndTime = record.EndTime;
      NextRangeIndex = record.NextRangeIndex;
      RangeID = record.RangeID;
      StartTime = record.StartTime;

    }

    /// <summary>
    /// The confirmation code for this schedule update. The response will be matched using this code. 
    /// It will be echoed back in the response and must match the code by class comparison to accept the response 
    /// as valid.
    /// </summary>
    /// <value>The confirmation code.</value>
    public byte ConfirmationCode { get; set; }

    protected override int ParseData(string unparsedString)
    {
      // Parsing starts at offset 0 without calling base.ParseData, so the data begins directly
      // with the confirmation code.
      int currentIndex = 0;


      // Field order: code, schedule, range, one unused byte, status, day mask, one unused word,
      // next index, start, end. FormatData must write the same order and widths.
      ConfirmationCode = DataParser.ParseByte(unparsedString, ref currentIndex);
      ScheduleID = DataParser.ParseByte(unparsedString, ref currentIndex);
      RangeID = DataParser.ParseByte(unparsedString, ref currentIndex);
      // Read only to step past a byte. Its value is dropped.
      DataParser.ParseByte(unparsedString, ref currentIndex);
      RecordStatus = (RecordStatus)DataParser.ParseByte(unparsedString, ref currentIndex);
      DayMask = DataParser.ParseByte(unparsedString, ref currentIndex);
      // Read only to step past a word. Its value is dropped.
      DataParser.ParseUInt16(unparsedString, ref currentIndex, true);
      NextRangeIndex = DataParser.ParseUInt16(unparsedString, ref currentIndex, true);
      StartTime = DataParser.ParseUInt16(unparsedString, ref currentIndex, true);
      EndTime = DataParser.ParseUInt16(unparsedString, ref currentIndex, true);

      return currentIndex;
    }

    protected override string FormatData()
    {
      System.Text.StringBuilder builder = new System.Text.StringBuilder();

      builder.Append(DataFormatter.FormatByte(ConfirmationCode));
      builder.Append(DataFormatter.FormatByte(ScheduleID));
      builder.Append(DataFormatter.FormatByte(RangeID));
      // This fills the byte slot that ParseData skips. It is written as literal text, so it must
      // be as wide as one FormatByte output to keep the later fields aligned.
      builder.Append("14");
      builder.Append(DataFormatter.FormatByte((byte)RecordStatus));
      builder.Append(DataFormatter.FormatByte(DayMask));
      // RangeID is written as a UInt16 into the word that ParseData reads and discards.
      builder.Append(DataFormatter.FormatUInt16(RangeID, true));
      // 0xFFFF marks the last range for the schedule.
      builder.Append(DataFormatter.FormatUInt16(NextRangeIndex, true));
      // Times are seconds past midnight. For example, 08:30 is 8*3600 + 30*60 = 30600.
      builder.Append(DataFormatter.FormatUInt16(StartTime, true));
      builder.Append(DataFormatter.FormatUInt16(EndTime, true));

      return builder.ToString();
    }


    /// <summary>
    /// The ending time of this range.  The end time is in units of seconds past midnight.  This
    /// specifies the time of day that the schedule is in effect.
    /// </summary>
    /// <value>The end time.</value>
    public ushort EndTime { get; set; }

    /// <summary>
    /// The numeric ID of the range.  This is required by contracts, but not by the underlying osdp specification.
    /// </summary>
    /// <value>The ID of the range.</value>
    public byte RangeID { get; set; }

    /// <summary>
    /// The starting time of this range.  The start time is in units of seconds past midnight.  This
    /// specifies the time of day that the schedule takes effect.
    /// </summary>
    /// <value>The start time.</value>
    public ushort StartTime { get; set; }

    /// <summary>
    /// This is a bitmask representing the days of the week enabled for this range.  The sum of all 7 bits
    /// is 127 for all days enabled and the mask is as follows:
    /// 
    /// 1: Monday
    /// 2: Tuesday
    /// 4: Wednesday
    /// 8: Thursday
    /// 16: Friday
    /// 32: Saturday
    /// 64: Sunday
    /// 
    /// One example would be all weekdays which is 1 + 2 + 4 + 8 + 16 or 31.
    /// </summary>
    /// <value>The day mask.</value>
    public byte DayMask { get; set; }

    /// <summary>
    /// This indicates if the range is active or not.  If the range is active then it is used
    /// during validation.  If the range is inactive then it is excluded from schedule
    /// validation.
    /// </summary>
    /// <value>The status of the record.</value>
    public RecordStatus RecordStatus { get; set; }

    /// <summary>
    /// Gets or sets the schedule identifier.
    /// </summary>
    /// <value>The schedule identifier.</value>
    public byte ScheduleID { get; set; }

    /// <summary>
    /// This is the index of the next range to check for a schedule to be valid.  When a set of ranges 
    /// defines a schedule each range is queried in the order specified by the schedule definition 
    /// during the validation process.  If two ranges are setup which cover the
    /// same day and time this index will point to the next range no the list.
    /// 
    /// The last schedule added to the definition by the 'ADS' command will have an index of
    /// 0xFFFF.
    /// </summary>
    /// <value>The next range index.</value>
    public ushort NextRangeIndex { get; set; }

    /// <summary>
    /// Gets the command (overrides the base command and returns the static value).
    /// </summary>
    public override string Command
    {
      get { return CommandWord; }
    }

    /// <summary>
    /// Gets the expected command (overrides the base command and returns the static value).
    /// </summary>
    public override string ExpectedResponse
    {
      get
      {
        return ResponseWord;
      }
    }
  }
}
