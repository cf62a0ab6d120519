using System;


namespace garbenia.device.sdk
{
  /// <summary>
  /// Defines an APB (anti passback) type of point record.  This is a simple point.
  /// </summary>
  public class APBManagerRecord : PointRecord
  {
    const ushort POINT_TICK = 2;
    const PointFlagMasks POINT_FLAGS = PointFlagMasks.IPOINT_FLAG_INITIAL_TICK_EN | PointFlagMasks.IPOINT_FLAG_POINT_ENABLED;
    const byte RECORD_LENGTH = 66;


    /// <summary>
    /// Defaults for a new anti-passback point; RecordLength 66 matches the other point records
    /// here.
    /// </summary>
    public APBManagerRecord()
    {
      PointType = PointType.AntiPassbackManager;
      Tick = POINT_TICK;
      Flags = POINT_FLAGS;
      RecordLength = RECORD_LENGTH;
    }


    /// <summary>
    /// The body sets no defaults; all values come from the base constructor.
    /// </summary>
    public APBManagerRecord(Message source)
      : base(source)
    {
    }
  }
}
