using System;

namespace garbenia.device.sdk
{
  /// <summary>
  /// Defines the proper command format for updating the schedule manager point of a device.  Schedule managers are abstract sensing
  /// points which enable and disable other devices based on a defined schedule.  The device elected by the select command on the
  /// channel gets an update to the schedule.  This differs from the direct commands which are the schedule update commands.
  /// </summary>
  /// <note>
  /// Each point has at least one schedule manager which is where the communication channel is opened.
  /// 
  /// The enable reader commands are sent to a point with the PointType: Schedule Manager in order to open an interactive channel between a device
  /// and its host.
  /// </note>
  /// <note>
  /// The schedule manager is responsible for tracking the schedule definitions matching the Schedule Slot to a Schedule uid and then again to a Range.  
  /// It is then responsible for turning on the Ready From Schedule flag in the Point Status for the specified schedule point and off for any schedule
  /// points not contained in the schedule slot. 
  /// </note>
  public class UpdateScheduleManagerRecord : UpdatePointRecord
  {
    /// <summary>
    /// Same length as the base default. This is a byte constant that widens when assigned to
    /// RecordLength.
    /// </summary>
    const byte RECORD_LENGTH = 66;
    const ushort IPOINT_TICK_SCHEDULE = 32;
    const PointFlagMasks IPOINT_FLAG_SCHED = PointFlagMasks.IPOINT_FLAG_INITIAL_TICK_EN
                                             | PointFlagMasks.IPOINT_FLAG_POINT_ENABLED;


    /// <summary>
    /// The implicit base() sets the table, device ID, status and record status first. Only flags,
    /// tick, type and length differ here.
    /// </summary>
    public UpdateScheduleManagerRecord()
    {
      Flags = IPOINT_FLAG_SCHED;
      // This is the only shown point update that sets a tick of 32. The system manager uses 1.
      Tick = IPOINT_TICK_SCHEDULE;
      PointType = PointType.ScheduleManager;
      RecordLength = RECORD_LENGTH;
    }

    public UpdateScheduleManagerRecord(Message source)
      : base(source)
    {
    }

    /// <summary>
    /// This adds no fields of its own and has no parse or format override, so the message carries
    /// only the common point fields.
    /// </summary>
    public UpdateScheduleManagerRecord(ScheduleManagerRecord record)
      : base(record)
    {
    }
  }
}
