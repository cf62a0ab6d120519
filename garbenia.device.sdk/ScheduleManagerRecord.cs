/*
 * Point record for the schedule manager with no fields of its own. The parameterless constructor
 * marks it enabled with initial tick, tick 32 and length 66; the Message constructor sets none of
 * these.
 */
using System;

namespace garbenia.device.sdk
{
    public class ScheduleManagerRecord : PointRecord
    {
        private const PointFlagMasks IPOINT_FLAG_SCHED = PointFlagMasks.IPOINT_FLAG_INITIAL_TICK_EN |
                                                         PointFlagMasks.IPOINT_FLAG_POINT_ENABLED;
        private const byte RECORD_LENGTH = 66;
        private const ushort IPOINT_TICK_SCHEDULE = 32;

        public ScheduleManagerRecord()
        {
            Flags = IPOINT_FLAG_SCHED;
            Tick = IPOINT_TICK_SCHEDULE;
            PointType = PointType.ScheduleManager;
            RecordLength = RECORD_LENGTH;
        }

        public ScheduleManagerRecord(Message source)
            : base(source)
        {
        }
    }
}
