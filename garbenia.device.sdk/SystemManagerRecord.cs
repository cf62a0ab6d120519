using System;


namespace garbenia.device.sdk
{
  /// <summary>
  /// Defines a system manager point type record which is just a point record.  Nothing additional needs to be implemented here.  However if additional code should be added
  /// here for updates or notifications then the ability is available.
  /// </summary>
  public class SystemManagerRecord : PointRecord
  {
    const PointFlagMasks IPOINT_FLAG_SYSTEM = PointFlagMasks.IPOINT_FLAG_INITIAL_TICK_EN | PointFlagMasks.IPOINT_FLAG_POINT_ENABLED;
    const ushort IPOINT_TICK_SYSTEM = 1;
    const byte RECORD_LENGTH = 66;


    /// <summary>
    /// New records default to tick 1, the system manager type, the initial-tick and point-enabled
    /// flags and record length 66; the source constructor sets none of these.
    /// </summary>
    public SystemManagerRecord()
    {
      Tick = IPOINT_TICK_SYSTEM;
      PointType = PointType.SystemManager;
      Flags = IPOINT_FLAG_SYSTEM;
      RecordLength = RECORD_LENGTH;
    }

    public SystemManagerRecord(Message source)
      : base(source)
    {
    }
  }
}
