/*
 * Byte identifiers for device tables, 0x00 to 0x0A; ConfirmRecordChange and TableSizeRequest send
 * them as one hex byte.
 */
using System;

namespace garbenia.device.sdk
{
    public enum TableIndex : byte
    {
        Point = 0x00,
        CardholderIndex = 0x01,
        Cardholder = 0x02,
        WiegandFormat = 0x03,
        Holiday = 0x04,
        Schedule = 0x05,
        Range = 0x06,
        PrivilegeGroup = 0x07,
        EventLog = 0x08,
        Calendar = 0x09,
        DeviceAddress = 0x0A
    }
}
