using System;

namespace garbenia.device.sdk
{
  /// <summary>
  /// Defines a message to update the arming service for and intrusion alarm point on a device.  An intrusion alarm point is any device that
  /// contains an input which can be armed or disarmed.  When armed a change in the state of the input will trigger a new point event which
  /// is sent to the host system.  These are handy for secure facilities where it is important to know at all times the current status of doors
  /// and inputs.  They are also handy for remote control of locking and unlocking doors based on local security.
  /// </summary>
  public class UpdateArmingService : UpdatePointRecord
  {
    const PointFlagMasks IPOINT_FLAG_SERVICE = PointFlagMasks.IPOINT_FLAG_INITIAL_TICK_EN
                                               | PointFlagMasks.IPOINT_FLAG_INITIAL_FORCE_EVENT_EN
                                               | PointFlagMasks.IPOINT_FLAG_POINT_ENABLED
                                               | PointFlagMasks.IPOINT_FLAG_INITIAL_POINT_FORCE_EVENT;

    /// <summary>
    /// Defaults to a 66-byte point record with tick, forced-event and enabled flags plus an initial
    /// forced point event.
    /// </summary>
    public UpdateArmingService()
    {
      Flags = IPOINT_FLAG_SERVICE;
      PointType = PointType.ArmingService;
      RecordLength = 66;
    }

    public UpdateArmingService(Message source)
      : base(source)
    {
    }

    /// <summary>
    /// Schedules is readonly, so its entries are copied one by one instead of replacing the array.
    /// record.Schedules must hold at least four entries.
    /// </summary>
    public UpdateArmingService(ArmingServiceRecord record)
      : base(record)
    {
      ConditionPublisher = record.ConditionPublisher;
      InputPublisher = record.InputPublisher;
      OutputSubscriber = record.OutputSubscriber;
      PrivilegeSlot = record.PrivilegeSlot;
      ResetPublisher = record.ResetPublisher;
      StatusSubscriber = record.StatusSubscriber;
      TriggerPublisher = record.TriggerPublisher;
      WarningSubscriber = record.WarningSubscriber;

      for (int i = 0; i < Schedules.Length; i++)
        Schedules[i] = record.Schedules[i];
    }

    /// <summary>
    /// Wire order differs from the property order. It is seven 16-bit ids starting with
    /// StatusSubscriber, then four schedule bytes, then PrivilegeSlot, 19 bytes after the base.
    /// FormatData must write the same order.
    /// </summary>
    protected override int ParseData(string unparsedData)
    {
      int currentIndex = base.ParseData(unparsedData);

      StatusSubscriber = DataParser.ParseUInt16(unparsedData, ref currentIndex, true);
      InputPublisher = DataParser.ParseUInt16(unparsedData, ref currentIndex, true);
      OutputSubscriber = DataParser.ParseUInt16(unparsedData, ref currentIndex, true);
      WarningSubscriber = DataParser.ParseUInt16(unparsedData, ref currentIndex, true);
      TriggerPublisher = DataParser.ParseUInt16(unparsedData, ref currentIndex, true);
      ConditionPublisher = DataParser.ParseUInt16(unparsedData, ref currentIndex, true);
      ResetPublisher = DataParser.ParseUInt16(unparsedData, ref currentIndex, true);
      for (int i = 0; i < Schedules.Length; i++)
        Schedules[i] = DataParser.ParseByte(unparsedData, ref currentIndex);
      PrivilegeSlot = DataParser.ParseByte(unparsedData, ref currentIndex);
      return currentIndex;
    }

    protected override string FormatData()
    {
      System.Text.StringBuilder builder = new System.Text.StringBuilder();
      builder.Append(base.FormatData());

      builder.Append(DataFormatter.FormatUInt16(StatusSubscriber, true));
      builder.Append(DataFormatter.FormatUInt16(InputPublisher, true));
      builder.Append(DataFormatter.FormatUInt16(OutputSubscriber, true));
      builder.Append(DataFormatter.FormatUInt16(WarningSubscriber, true));
      builder.Append(DataFormatter.FormatUInt16(TriggerPublisher, true));
      builder.Append(DataFormatter.FormatUInt16(ConditionPublisher, true));
      builder.Append(DataFormatter.FormatUInt16(ResetPublisher, true));
      for (int i = 0; i < Schedules.Length; i++)
        builder.Append(DataFormatter.FormatByte(Schedules[i]));
      // PrivilegeSlot is a single byte and comes after the schedules, matching ParseData.
      builder.Append(DataFormatter.FormatByte(PrivilegeSlot));

      return builder.ToString();
    }


    /// <summary>
    /// Fixed at four entries. Parse, format and copy all loop over its length.
    /// </summary>
    public readonly byte[] Schedules = new byte[4];

    /// <value> The condition publisher.</value>
    public ushort ConditionPublisher { get; set; }

    /// <value> The input publisher.</value>
    public ushort InputPublisher { get; set; }

    /// <value> The output subscriber.</value>
    public ushort OutputSubscriber { get; set; }

    /// <value> The privilege slot.</value>
    public byte PrivilegeSlot { get; set; }

    /// <value> The reset publisher.</value>
    public ushort ResetPublisher { get; set; }

    /// <value> The status subscriber.</value>
    public ushort StatusSubscriber { get; set; }

    /// <value> The trigger publisher.</value>
    public ushort TriggerPublisher { get; set; }

    /// <value> The warning subscriber.</value>
    public ushort WarningSubscriber { get; set; }
  }

}
