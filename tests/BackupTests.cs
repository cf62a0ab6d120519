using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using EidcDevice;
using garbenia.device.sdk;
using Xunit;

namespace Tests
{
    public class BackupTests : IDisposable
    {
        readonly string folder = Directory.CreateTempSubdirectory().FullName;

        public void Dispose()
        {
            Directory.Delete(this.folder, true);
        }

        [Fact]
        public void BackupWithEventsSavesEveryRecordTheDeviceHolds()
        {
            string deviceFile = Path.Combine(AppContext.BaseDirectory, "device.txt");
            Device device = new Device(deviceFile);
            // Port 0 lets the listener choose a free port, which Start returns.
            int port = device.Start(0);
            try
            {
                // The constructor runs the whole backup; true asks for the event log as well, as
                // -events does.
                new eIDCBackup.eIDCBackup("127.0.0.1", port, this.folder, true);
            }
            finally
            {
                // Stopped in finally, so the listener closes even when the backup throws.
                device.Stop();
            }

            // Single fails unless exactly one backup file matches; its name carries the host with
            // dashes for dots.
            XElement backup = XElement.Load(Directory.GetFiles(this.folder, "EIDCBackup_127-0-0-1_*.bak").Single());
            Assert.Equal(new[] { 0, 2, 3, 4, 5, 6, 7, 8, 9, 10 }, backup.Elements("Tables").Select(t => (int)t.Element("TableID")));
            // every record line of the device file, in the order the backup reads them: the events from the tail (0E) to the head
            var held = File.ReadLines(deviceFile).Where(line => Regex.IsMatch(line, "^[0-9A-F]{2} "))
                .Select(line => line.Split(new[] { ' ' }, 4))
                .Select(p => string.Format("{0} {1} {2}", Convert.ToInt32(p[0], 16), Convert.ToInt32(p[1], 16), string.Concat(p)));
            // WriteXml writes rows in the order they were added, so comparing the sequences also
            // checks the read order.
            var saved = backup.Elements("TableData").Select(d => string.Format("{0} {1} {2}", (int)d.Element("TableID"), (int)d.Element("RecordID"), (string)d.Element("Data")));
            Assert.Equal(held, saved);
            // Checks that the spaces inside the cardholder record survive into the saved Data.
            Assert.Contains(saved, data => data.StartsWith("2 1 ") && data.EndsWith(" 05Smith04Anna01J000008Acme Ltd"));
            XElement pointers = backup.Elements("EventPointers").Single();
            Assert.Equal("0002", (string)pointers.Element("Start"));
            Assert.Equal("000E", (string)pointers.Element("End"));
        }

        [Fact]
        public void EventPointersOutsideTheTableEndTheBackup()
        {
            string deviceFile = Path.Combine(this.folder, "device.txt");
            // Table 08 is sized 0x0010, 16 slots numbered 0000 to 000F, so the head pointer 0010
            // lies one past the end.
            File.WriteAllText(deviceFile, "SIZE 08 0010\nEVENTS 0010 0000\n");
            Device device = new Device(deviceFile);
            int port = device.Start(0);
            try
            {
                Assert.Throws<InvalidDataException>(() => new eIDCBackup.eIDCBackup("127.0.0.1", port, this.folder, true));
            }
            finally
            {
                device.Stop();
            }
        }

        [Fact]
        public void ReplyWithNoDataReachesTheRequestThatExpectsIt()
        {
            // Every request gets the same OK reply, which has no data after the command word.
            using (LoopbackDevice device = new LoopbackDevice(request => Encoding.ASCII.GetBytes("01 FFFF 0001 OK\r\0")))
            {
                Messenger messenger = new Messenger(new TcpMessageReader(device.Stream), new TcpMessageWriter(device.Stream), new TcpMessageFormatter(), new TcpMessageParser(), new ClearTextEncryptor(), new ClearTextDecryptor());

                Message response = messenger.WriteMessageAndReadToResponse(new GlobalAntipassbackReset());

                Assert.Equal(OKResponse.CommandWord, response.Command);
            }
        }
    }
}
