/*
 * Point record for the event manager with no fields of its own; only the parameterless constructor
 * sets defaults (enabled with initial tick, tick 16, record length 66).
 */
using System;

namespace garbenia.device.sdk
{
    public class EventManagerRecord : PointRecord
    {
        private const PointFlagMasks IPOINT_FLAG_SYSTEM = PointFlagMasks.IPOINT_FLAG_INITIAL_TICK_EN |
                                                          PointFlagMasks.IPOINT_FLAG_POINT_ENABLED;

        public EventManagerRecord()
        {
            this.Tick = 16;
            this.PointType = PointType.EventManager;
            this.Flags = IPOINT_FLAG_SYSTEM;
            this.RecordLength = 66;
        }

        public EventManagerRecord(Message source)
            : base(source)
        {
        }
    }
}
