/*
 * Single-bit 16-bit flags for point records, combined with |; for example, POINT_ENABLED |
 * INITIAL_TICK_EN is 0x8000 | 0x0100 = 0x8100.
 */
using System;

namespace garbenia.device.sdk
{
    [Flags]
    public enum PointFlagMasks:ushort
    {
        IPOINT_FLAG_NOTIFY_EN = 0x2000,
        IPOINT_FLAG_EVENT_LOG_EN = 0x4000,
        IPOINT_FLAG_INITIAL_TICK_EN = 0x0100,
        IPOINT_FLAG_INITIAL_SCHED_EN = 0x0200,
        IPOINT_FLAG_INITIAL_POLL_EVENT_EN = 0x0400,
        IPOINT_FLAG_INITIAL_FORCE_EVENT_EN = 0x1000,
        IPOINT_FLAG_POINT_ENABLED = 0x8000,
        IPOINT_FLAG_INITIAL_POINT_FORCE_EVENT = 0x0010    
    }
}
