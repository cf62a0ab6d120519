using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using garbenia.device.sdk;
using Xunit;

namespace Tests
{
    public class RecordTests
    {
        // The 36 characters every point record starts with: active, pad, device 0x012C, point 5,
        // offset 1, driver 2, flags 3, status 0, tick 4, then the point type.
        const string POINT = "01 00 2C01 0500 0100 0200 0300 0000 0400 ";

        public static IEnumerable<object[]> NewRecords()
        {
            yield return Case("00 0005 0042 " + POINT + "0C00 0201 0300 0400 5802 02 00",
                m => new TamperRecord(m), r => new UpdateTamperRecord((TamperRecord)r),
                "PointID=5;PointType=TamperInput;SubscriberPointID=258;ResponseTime=3;HoldTime=4;InactivityReportDelay=600;InactivityReportPrescalar=2");
            yield return Case("00 0005 0042 " + POINT + "0E00 0700 0100 0200 0300 0400 0500 2800 0600 0000 01020304",
                m => new TriggerRecord(m), r => new UpdateTrigger((TriggerRecord)r),
                "PointType=Trigger;InitialPublisher=7;Mode=Pulse;ValidationDelay=2;ValidationSubscriber=3;PreActivationDelay=4;PreActivationSubscriber=5;ActivationTime=40;TerminationDelay=6;TerminationSubscriber=0;Schedules=1,2,3,4");
            yield return Case("00 0005 0042 " + POINT + "0300 0900 0A00 " + string.Concat(Enumerable.Repeat("0000 ", 22)),
                m => new SubscriberListRecord(m), r => new UpdateSubscriberList((SubscriberListRecord)r),
                "PointType=SubscriberList;Subscribers=9,10" + string.Concat(Enumerable.Repeat(",0", 22)));
            yield return Case("04 0003 0018 01 02 80857467 4E6577205965617200000000000000000000",
                m => new RequestHolidayRecord().CreateResponseType(m), r => new UpdateHolidayRecord((HolidayRecord)r),
                "TableID=Holiday;RecordID=3;RecordStatus=Active;HolidayGroup=Group2;Date=2025-01-01;Description=New Year");
            yield return Case("0A 0001 0008 01 00 2C01 7F000001",
                m => new RequestDeviceAddressRecord().CreateResponseType(m), r => new UpdateDeviceAddressRecord((DeviceAddressRecord)r),
                "TableID=DeviceAddress;RecordID=1;RecordStatus=Active;DeviceID=300;IPAddress=127,0,0,1");
        }

        [Theory]
        [MemberData(nameof(NewRecords))]
        public void RecordReadFromDatReplyIsWrittenBackByItsUpdate(string dat, Func<Message, Message> read, Func<Message, Message> update, string fields)
        {
            Message record = read(Reply("DAT", dat));
            AssertFields(record, fields);
            Assert.Equal(dat, record.Data);

            Message add = update(record);
            Assert.EndsWith(dat.Substring(10), add.Data);
        }

        [Fact]
        public void TableSizeResponseDataIsTheTableSize()
        {
            TableSizeResponse size = (TableSizeResponse)new TableSizeRequest().CreateResponseType(Reply(TableSizeResponse.CommandWord, "0123"));

            Assert.Equal(0x123, size.TableSize);
            Assert.Equal(0x123, int.Parse(size.Data, NumberStyles.HexNumber));
        }

        internal static Message Reply(string command, string data)
        {
            return new TcpMessageParser().ParseMessage("01 FFFF 0001 " + command + " " + data + "\r\0");
        }

        static object[] Case(string dat, Func<Message, Message> read, Func<Message, Message> update, string fields)
        {
            return new object[] { dat.Replace(" ", ""), read, update, fields };
        }

        internal static void AssertFields(object target, string fields)
        {
            foreach (string field in fields.Split(';'))
            {
                string name = field.Substring(0, field.IndexOf('='));
                var property = target.GetType().GetProperty(name);
                object value = property != null ? property.GetValue(target) : target.GetType().GetField(name).GetValue(target);
                Assert.Equal(field, name + "=" + Show(value));
            }
        }

        static string Show(object value)
        {
            if (value is DateTime) return ((DateTime)value).ToString("yyyy-MM-dd");
            if (value is string) return ((string)value).TrimEnd('\0');
            if (value is IEnumerable) return string.Join(",", ((IEnumerable)value).Cast<object>());
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
