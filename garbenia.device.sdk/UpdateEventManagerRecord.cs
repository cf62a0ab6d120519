using System;

namespace garbenia.device.sdk
{
  //  The Event Manager is a fancy point type that monitors activity on the device, both for local device activity 
  //  as well as for report events to the host.  
  public class UpdateEventManagerRecord : UpdatePointRecord
  {
    const PointFlagMasks IPOINT_FLAG_SYSTEM = PointFlagMasks.IPOINT_FLAG_INITIAL_TICK_EN
                                              | PointFlagMasks.IPOINT_FLAG_POINT_ENABLED;

    /// <summary>
    /// Tick 16 with the tick and enabled flags. Only this constructor sets them and the 66-byte
    /// length.
    /// </summary>
    public UpdateEventManagerRecord()
    {
      Tick = 16;
      PointType = PointType.EventManager;
      Flags = IPOINT_FLAG_SYSTEM;
      RecordLength = 66;
    }

    public UpdateEventManagerRecord(Message source)
      : base(source)
    {
    }

    public UpdateEventManagerRecord(EventManagerRecord record)
      : base(record)
    {
    }
  }
}
