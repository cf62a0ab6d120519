/*
 * Checks each record type against hand-built DAT replies: the reply parses into the expected field
 * values and formats back to the same data. Where an update type exists, the update built from the
 * record carries the record's body and keeps it through formatting, parsing and rebuilding.
 * Further tests cover cardholder and schedule confirmations, table size replies and raw message
 * formatting. Le, Le32, Ascii and Point build the hex text, and AssertFields and Show compare
 * fields by name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using garbenia.device.sdk;
using Xunit;

namespace Tests
{
    public class RecordTests
    {
        // Every record kind as the device sends it in a DAT reply, how a caller reads it, the fields it
        // must carry and, where the SDK has one, the update that writes it back.
        public static IEnumerable<object[]> Kinds()
        {
            // Ten characters that start every point record's reply, which the update theory skips
            // with Substring(10); Point then adds the shared point fields.
            const string POINT = "0000050042";
            // CreateResponseType picks the record type from the reply itself; only the shared
            // point fields are checked, and there is no update.
            yield return Kind(POINT + Point(PointType.Input), m => new RequestPointRecord().CreateResponseType(m),
                "DeviceID=300;PointID=5;Offset=1;Driver=2;Tick=4;PointType=Input");
            yield return Kind(POINT + Point(PointType.Input) + Le(3, 3, 16, 256, 512, 896, 1, 5, 7, 600) + "0200", m => new InputRecord(m),
                "Subscriber=3;NormallyOpen=False;Supervised=True;ShortThreshold=16;OneKThreshold=256;TwoKThreshold=512;OpenThreshold=896;Number=1;ResponseTime=5;HoldTime=7;InactivityReportDelay=600;InactivityReportScalar=2",
                r => new UpdateInput((InputRecord)r));
            yield return Kind(POINT + Point(PointType.Cardreader) + Le(4, 2, 1, 1) + "0305", m => new CardReaderRecord(m),
                "Subscriber=4;Mode=ReaderAndKeypad;Zone=1;Direction=Out;KeypadMode=CardOrPIN;KeypadSchedule=5",
                r => new UpdateCardReader((CardReaderRecord)r));
            yield return Kind(POINT + Point(PointType.Output) + Le(6, 7, 1, 30, 2), m => new OutputRecord(m),
                "SubscriberPointID=6;PublisherPointID=7;Mode=OnEnergize;Delay=30;Number=2",
                r => new UpdateOutputRecord((OutputRecord)r));
            // The fields expect 0x8003 to read as Terms[0]=3 with InvertTerms[0]=True and 4 as
            // Terms[1]=4 with False, so a term's top bit is its invert flag; the 22 zeros bring
            // the list to 24 entries.
            yield return Kind(POINT + Point(PointType.MinTerm) + Le(0x8003, 4) + Le(new int[22]), m => new MinTermRecord(m),
                "Terms[0]=3;InvertTerms[0]=True;Terms[1]=4;InvertTerms[1]=False",
                r => new UpdateMinTermRecord((MinTermRecord)r));
            // Same layout as MinTerm, with the invert bit on the second term instead.
            yield return Kind(POINT + Point(PointType.MaxTerm) + Le(5, 0x8006) + Le(new int[22]), m => new MaxTermRecord(m),
                "Terms[0]=5;InvertTerms[0]=False;Terms[1]=6;InvertTerms[1]=True",
                r => new UpdateMaxTermRecord((MaxTermRecord)r));
            // The thirteen values go to the driver fields in order; the list checks a subset by
            // position, so Input4=6 is the sixth value and ExternalBuzzer=13 the last.
            yield return Kind(POINT + Point(PointType.DeviceDriver) + Le(1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13), m => new DeviceDriverRecord(m),
                "CardReaderIN=1;Tamper=2;Input1=3;Input4=6;CardReaderOUT=7;Output2=9;Relay=10;LEDControl=12;ExternalBuzzer=13",
                r => new UpdateDeviceDriver((DeviceDriverRecord)r));
            yield return Kind(POINT + Point(PointType.EquipmentService) + Le(1, 2, 3, 4, 5, 6, 7) + "01020304", m => new EquipmentServiceRecord(m),
                "StatusSubscriber=1;InputPublisher=2;WarningSubscriber=4;ResetPublisher=7;Schedules=1,2,3,4",
                r => new UpdateEquipmentServiceRecord((EquipmentServiceRecord)r));
            yield return Kind(POINT + Point(PointType.AccessService) + Le(1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 1, 1, 11, 0, 0, 0, 30) + "02030405" + "01020304" + "0607", m => new AccessServiceRecord(m),
                "StatusSubscriber=1;LockStatusPublisher=9;SmartRelockPublisher=10;SmartRelockMode=OnDoorOpen;FirstInEnabled=True;DoorOpenTooLongSubscriber=11;AntiPassbackDelay=30;AntiPassbackMode=Hard;AntiPassbackForgive=3;AntiPassbackZoneIN=4;AntiPassbackZoneOUT=5;Schedules=1,2,3,4;PrivilegeSlot=6;FirstInDelay=7",
                r => new UpdateAccessService((AccessServiceRecord)r));
            // No update type, so this kind only takes part in the read theory.
            yield return Kind(POINT + Point(PointType.AlarmService) + Le(1, 2, 60, 3, 4) + "01020304" + Le(5), m => new AlarmServiceRecord(m),
                "StatusSubscriber=1;InputPublisher=2;AbortDelay=60;OutputSubscriber=3;ConditionPublisher=4;Schedules=1,2,3,4;DoorOpenTooLongCondition=5");
            yield return Kind(POINT + Point(PointType.ArmingService) + Le(1, 2, 3, 4, 5, 6, 7) + "01020304" + "05", m => new ArmingServiceRecord(m),
                "StatusSubscriber=1;TriggerPublisher=5;ResetPublisher=7;Schedules=1,2,3,4;PrivilegeSlot=5",
                r => new UpdateArmingService((ArmingServiceRecord)r));
#pragma warning disable CS0618 // obsolete, but its update is still public
            yield return Kind(POINT + Point(PointType.AntiPassbackCommunication) + Le(9), m => new AntiPassbackSubscriberRecord(m),
                "DeviceSubscriber=9",
                r => new UpdateAntiPassbackSubscriberRecord((AntiPassbackSubscriberRecord)r));
#pragma warning restore CS0618
            yield return Kind(POINT + Point(PointType.DoorOpenTooLong) + Le(1, 2, 3, 4, 30, 20), m => new DoorOpenTooLongRecord(m),
                "Mode=Normal;ServicePublisher=2;Publisher=3;Subscriber=4;Delay=30;WarningDelay=20",
                r => new UpdateDoorOpenTooLong((DoorOpenTooLongRecord)r));
            yield return Kind(POINT + Point(PointType.ElevatorService) + Le(1, 2, 3, 4, 5) + "01020304", m => new ElevatorServiceRecord(m),
                "StatusSubscriber=1;OutputSubscriber=2;TriggerPublisher=3;ConditionPublisher=4;ResetPublisher=5;Schedules=1,2,3,4",
                r => new UpdateElevatorServiceRecord((ElevatorServiceRecord)r));
            // 258 is 0x0102, which Le writes as 0201, so SubscriberPointID=258 only holds if
            // TamperRecord reads the low byte first; 0200 is the prescalar 2 and its pad byte.
            yield return Kind(POINT + Point(PointType.TamperInput) + Le(258, 3, 4, 600) + "0200", m => new TamperRecord(m),
                "PointID=5;PointType=TamperInput;SubscriberPointID=258;ResponseTime=3;HoldTime=4;InactivityReportDelay=600;InactivityReportPrescalar=2",
                r => new UpdateTamperRecord((TamperRecord)r));
            // Nine 16-bit values, then four schedule bytes, the 22 bytes TriggerRecord reads; mode
            // value 1 is expected to show as Pulse.
            yield return Kind(POINT + Point(PointType.Trigger) + Le(7, 1, 2, 3, 4, 5, 40, 6, 8) + "01020304", m => new TriggerRecord(m),
                "PointType=Trigger;InitialPublisher=7;Mode=Pulse;ValidationDelay=2;ValidationSubscriber=3;PreActivationDelay=4;PreActivationSubscriber=5;ActivationTime=40;TerminationDelay=6;TerminationSubscriber=8;Schedules=1,2,3,4",
                r => new UpdateTrigger((TriggerRecord)r));
            // Two subscribers plus 22 zeros make the 24 entries that SubscriberListRecord always
            // reads; Subscribers[2]=0 checks the zero fill.
            yield return Kind(POINT + Point(PointType.SubscriberList) + Le(9, 10) + Le(new int[22]), m => new SubscriberListRecord(m),
                "PointType=SubscriberList;Subscribers[0]=9;Subscribers[1]=10;Subscribers[2]=0",
                r => new UpdateSubscriberList((SubscriberListRecord)r));
            yield return Kind(POINT + Point(PointType.PublishersList) + Le(11, 12) + Le(new int[22]), m => new PublisherListRecord(m),
                "Publishers[0]=11;Publishers[1]=12;Publishers[23]=0");
            // The space before 05Smith is part of the record data; PhoneNumber= expects an empty
            // value once Show trims trailing NULs.
            yield return Kind("02000100B0011234FF" + Le(0) + Le32(100) + Le32(12345) + Le32(0x67748580) + Le32(0x70DBD880) + "0102" + " 05Smith04Anna01J000008Acme Ltd",
                m => new RequestCardholderRecord().CreateResponseType(m),
                "RecordStatus=Active;PinCode=1234;SiteCode=100;CardCode=12345;ActivationDate=2025-01-01;ExpirationDate=2030-01-01;PrivilegeGroupIN=1;PrivilegeGroupOUT=2;LastName=Smith;FirstName=Anna;MiddleInitial=J;PhoneNumber=;CompanyName=Acme Ltd",
                r => new UpdateCardholderRecord((CardholderRecord)r));
            // Ascii pads the description with NULs to 20 bytes, which Show trims again for the
            // comparison.
            yield return Kind("030000002C011A" + Le(1) + "01080910FFF0000000000000000FFF0000000000" + Ascii("26-bit Standard", 20),
                m => new RequestWiegandFormatRecord().CreateResponseType(m),
                "TotalBits=26;ParityEnabled=True;Bidirectional=False;InterpretPIN=False;SiteCodeStartBit=1;SiteCodeLength=8;CardCodeStartBit=9;CardCodeLength=16;EvenBitMask[1]=240;OddBitMask[1]=15;Description=26-bit Standard",
                r => new UpdateWiegandFormatRecord((WiegandFormatRecord)r));
            // After the first two characters, 0003 is read as RecordID=3 and 0018 is 24,
            // HolidayRecord's RecordLength; 01 and 02 are the status and holiday group, and the
            // description is padded to DESCRIPTION_LENGTH, 18.
            yield return Kind("04000300180102" + Le32(0x67748580) + Ascii("New Year", 18),
                m => new RequestHolidayRecord().CreateResponseType(m),
                "RecordID=3;RecordStatus=Active;HolidayGroup=Group2;Date=2025-01-01;Description=New Year",
                r => new UpdateHolidayRecord((HolidayRecord)r));
            // No update type here either.
            yield return Kind("05000200160100" + Le(1) + Ascii("Office Hours", 18),
                m => new RequestScheduleRecord().CreateResponseType(m),
                "RecordID=2;RecordStatus=Active;FirstRange=1;Description=Office Hours");
            // 3E is the DayMask byte, 62, followed by four 16-bit values in order: range ID, next
            // index, start time and end time.
            yield return Kind("060001000A013E" + Le(1, 2, 540, 1020),
                m => new RequestRangeRecord().CreateResponseType(m),
                "RecordStatus=Active;DayMask=62;RangeID=1;NextRangeIndex=2;StartTime=540;EndTime=1020",
                r => new UpdateRangeRecord((RangeRecord)r));
            yield return Kind("070000002C010002000000000000008000000000000001" + Ascii("All Doors", 26),
                m => new RequestPrivilegeGroupRecord().CreateResponseType(m),
                "RecordStatus=Active;Schedules=2,0,0,0,0,0,0,0;Floors[0]=True;Floors[1]=False;Floors[63]=True;Description=All Doors",
                r => new UpdatePrivilegeGroupRecord((PrivilegeGroupRecord)r));
            yield return Kind("08000E00180103" + Le(300, 2) + Le32(0x6B0E7E80) + Le(0x40) + "0001" + Le(0) + Le32(100) + Le32(12345), m => new EventLogRecord(m),
                "RecordStatus=Active;ZoneID=3;DeviceID=300;PointID=2;Timestamp=2026-12-01;EventType=AccessGranted;TriggerPoint=0;SiteCode=100;CardCode=12345",
                r => new UpdateEventLogEntry((EventLogRecord)r));
            // 53 copies of 02 give WeeklySchedules[0] to [52] the value 2, and the description is
            // padded to 33 bytes.
            yield return Kind("09000000580107" + string.Concat(Enumerable.Repeat("02", 53)) + Ascii("Year 2026", 33), m => new CalendarRecord(m),
                "RecordStatus=Active;StartDayOfWeek=Sunday;WeeklySchedules[0]=2;WeeklySchedules[52]=2;Description=Year 2026",
                r => new UpdateCalendarRecord((CalendarRecord)r));
            // 0008 matches DeviceAddressRecord's RecordLength, 0100 is status and pad, 2C01 is
            // DeviceID 300, and 7F000001 are the four IP bytes 127, 0, 0, 1.
            yield return Kind("0A000100080100" + Le(300) + "7F000001",
                m => new RequestDeviceAddressRecord().CreateResponseType(m),
                "RecordID=1;RecordStatus=Active;DeviceID=300;IPAddress=127,0,0,1",
                r => new UpdateDeviceAddressRecord((DeviceAddressRecord)r));
        }

        public static IEnumerable<object[]> ReadKinds()
        {
            // The read theory takes three parameters, so the update slot is cut from every kind.
            return Kinds().Select(kind => kind.Take(3).ToArray());
        }

        public static IEnumerable<object[]> UpdatedKinds()
        {
            // Kinds built without an update leave slot 3 null and are skipped here.
            return Kinds().Where(kind => kind[3] != null);
        }

        [Theory]
        [MemberData(nameof(ReadKinds))]
        public void RecordIsReadFromItsDatReply(string dat, Func<Message, Message> read, string fields)
        {
            // Reply wraps the data in a full DAT message from source FFFF, as the device would
            // send it.
            Message record = read(Reply("DAT", dat));

            AssertFields(record, fields);
            // Formatting the parsed record must give back the exact input text, so every byte, pad
            // bytes included, has to be kept.
            Assert.Equal(dat, record.Data);
        }

        [Theory]
        [MemberData(nameof(UpdatedKinds))]
        public void UpdateBuiltFromARecordWritesAndDecodesItsFields(string dat, Func<Message, Message> read, string fields, Func<Message, Message> update)
        {
            // The update copies the record body, so its data must end with the reply minus its
            // first ten characters.
            Message add = update(read(Reply("DAT", dat)));
            Assert.EndsWith(dat.Substring(10), add.Data);

            // Round-trips the update through the formatter and parser and rebuilds it as its own
            // type, as the device would decode it; fields and data must match the original.
            Message decoded = Sent(add);
            AssertFields(decoded, fields);
            Assert.Equal(add.Data, decoded.Data);
        }

        [Fact]
        public void NewDeviceAddressUpdateGoesToTheDeviceAddressTable()
        {
            UpdateDeviceAddressRecord update = new UpdateDeviceAddressRecord { RecordID = 1, DeviceID = 300 };

            // Characters 2 to 9 must hold 0A, the record ID 0001 and 08, DeviceAddressRecord's
            // RecordLength, even though only RecordID and DeviceID were set.
            Assert.Equal("0A000108", update.Data.Substring(2, 8));
        }

        public static IEnumerable<object[]> CardholderAndScheduleRequests()
        {
            // Each entry is the request, the reply the device would confirm it with, and the
            // confirmed fields to check, empty for none.
            UpdateCardholderRecord add = new UpdateCardholderRecord { SiteCode = 100, CardCode = 12345, LastName = "Smith", FirstName = "Anna Maria" };
            // X2 writes the request's confirmation code as two hex digits; 26, for example,
            // becomes 1A.
            yield return new object[] { add, string.Format("CFC {0:X2}", add.ConfirmationCode), "" };
            DeleteCardholder delete = new DeleteCardholder { SiteCode = 100, CardCode = 12345 };
            yield return new object[] { delete, string.Format("CFC {0:X2}", delete.ConfirmationCode), "" };
            UpdateRangeRecord range = new UpdateRangeRecord { ScheduleID = 2, RangeID = 1, DayMask = 0x3E, NextRangeIndex = 0xFFFF, StartTime = 540, EndTime = 1020 };
            // The 0201 after the code carries schedule 2 and range 1, matching the confirmed
            // fields.
            yield return new object[] { range, string.Format("CFS {0:X2}0201", range.ConfirmationCode), "ScheduleID=2;RangeID=1" };
            DeleteSchedule schedule = new DeleteSchedule { ScheduleID = 2, RangeID = 1 };
            yield return new object[] { schedule, string.Format("CFS {0:X2}0201", schedule.ConfirmationCode), "ScheduleID=2;RangeID=1" };
        }

        [Theory]
        [MemberData(nameof(CardholderAndScheduleRequests))]
        public void CardholderAndScheduleRequestsAreReadBackAndConfirmed(RequestMessage request, string confirmation, string confirmed)
        {
            // The request must keep the same data through formatting, parsing and rebuilding.
            Assert.Equal(request.Data, Sent(request).Data);

            // Splits a text such as CFS 1A0201 into the command word and the data.
            string[] reply = confirmation.Split(' ');
            Message response = request.CreateResponseType(Reply(reply[0], reply[1]));
            // CreateResponseType must produce the type whose Command is the request's
            // ExpectedResponse.
            Assert.Equal(request.ExpectedResponse, response.Command);
            Assert.StartsWith(reply[1], response.Data);
            // The code is compared as a number, so 1A in the reply must give ConfirmationCode=26.
            if (confirmed.Length > 0) // UpdateRangeRecord hands the confirmation on untyped
                AssertFields(new ConfirmScheduleChange(response), "ConfirmationCode=" + Convert.ToInt32(reply[1].Substring(0, 2), 16) + ";" + confirmed);
        }

        [Fact]
        public void MessagesFormatAsTheyWereParsed()
        {
            // RawBytes must equal the exact text Reply built, CR and NUL terminator included.
            Assert.Equal("01 FFFF 0001 DAT 0102\r\0", Encoding.ASCII.GetString(Reply("DAT", "0102").RawBytes));
            // DHCPEnabled set to false must still be false after formatting, parsing and
            // rebuilding.
            Assert.False(((NetworkInformation)Sent(new NetworkInformation { DHCPEnabled = false })).DHCPEnabled);
        }

        [Fact]
        public void TableSizeResponseDataIsTheTableSize()
        {
            // 0123 becomes 0x123, 291, read high byte first.
            TableSizeResponse size = (TableSizeResponse)new TableSizeRequest().CreateResponseType(Reply(TableSizeResponse.CommandWord, "0123"));

            Assert.Equal(0x123, size.TableSize);
            // FormatData gives back 0123 as well, so the data re-parses to the same size.
            Assert.Equal(0x123, int.Parse(size.Data, NumberStyles.HexNumber));
        }

        static Message Reply(string command, string data)
        {
            // Same line shape as the device stub's replies: 01, source FFFF, 0001, command word,
            // data, then CR and NUL.
            return new TcpMessageParser().ParseMessage("01 FFFF 0001 " + command + " " + data + "\r\0");
        }

        /// <summary>The message as the device receives and decodes it, by its own type's (Message source) constructor.</summary>
        static Message Sent(Message message)
        {
            // Activator calls the type's constructor that takes a Message; a type without one
            // makes this throw MissingMethodException.
            return (Message)Activator.CreateInstance(message.GetType(), new TcpMessageParser().ParseMessage(new TcpMessageFormatter().FormatMessage(message)));
        }

        static object[] Kind(string dat, Func<Message, Message> read, string fields, Func<Message, Message> update = null)
        {
            // The update slot stays null for kinds without one, which UpdatedKinds filters out.
            return new object[] { dat, read, fields, update };
        }

        // status, pad, device 0x012C, point 5, offset 1, driver 2, flags 0x9010, status 0, tick 4, type
        static string Point(PointType type)
        {
            // Gives 36 hex characters: 0100, then eight 16-bit values, low byte first.
            return "0100" + Le(0x12C, 5, 1, 2, 0x9010, 0, 4, (int)type);
        }

        static string Le(params int[] values)
        {
            // Each value becomes two bytes, low first, in hex: 300 gives 2C01 and 0x8003 gives
            // 0380; bits above 16 are dropped.
            return string.Concat(values.Select(v => ((byte)v).ToString("X2") + ((byte)(v >> 8)).ToString("X2")));
        }

        static string Le32(uint value)
        {
            // Low 16 bits first, then the high 16, so 12345 gives 39300000.
            return Le((int)(value & 0xFFFF), (int)(value >> 16));
        }

        static string Ascii(string text, int length)
        {
            // Pads with NULs to the field length, then hex-encodes each byte, so Ascii("New Year",
            // 18) is 36 characters ending in ten 00 pairs; longer text is not cut.
            return string.Concat(Encoding.ASCII.GetBytes(text.PadRight(length, '\0')).Select(b => b.ToString("X2")));
        }

        static void AssertFields(object target, string fields)
        {
            foreach (string field in fields.Split(';'))
            {
                // A name such as Terms[0] gives member Terms and index 0; an entry without = makes
                // Substring throw.
                string name = field.Substring(0, field.IndexOf('='));
                string member = name.Split('[')[0];
                var property = target.GetType().GetProperty(member);
                // Looks for a property first, then a public field such as the readonly arrays; a
                // name that is neither makes GetField return null and this line throw.
                object value = property != null ? property.GetValue(target) : target.GetType().GetField(member).GetValue(target);
                // Indexed names read one element through IList, which arrays implement.
                if (name != member)
                    value = ((IList)value)[int.Parse(name.Split('[', ']')[1])];
                // Comparing the rebuilt entry with the original shows the name and both values on
                // failure.
                Assert.Equal(field, name + "=" + Show(value));
            }
        }

        static string Show(object value)
        {
            // Dates are compared by day only.
            if (value is DateTime) return ((DateTime)value).ToString("yyyy-MM-dd");
            // The string check must come before IEnumerable, or Smith would show as S,m,i,t,h;
            // trailing NULs from fixed-length fields are dropped.
            if (value is string) return ((string)value).TrimEnd('\0');
            // Arrays such as Schedules show as 1,2,3,4.
            if (value is IEnumerable) return string.Join(",", ((IEnumerable)value).Cast<object>());
            // Invariant culture keeps numbers culture-free; enums show their member name and bools
            // True or False.
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
