/*
 * Connects to a device over TCP using the host and port from the arguments, then reads cardholder
 * records from ID 1 upward, printing each until a reply reports zero record length. It then
 * requests one holiday record and prints it. The reader and writer share one network stream, and
 * all requests go out one at a time.
 */
using System;
using System.Net.Sockets;
using garbenia.device.sdk;

namespace ReadRecords
{
    /// <summary>
    /// Reads the cardholders and the first holiday of a device and prints them.
    /// Usage: ReadRecords &lt;host&gt; &lt;port&gt;
    /// </summary>
    public class Program
    {
        public static void Main(string[] args)
        {
            // Missing arguments or a non-numeric port throw before connecting, and the client is
            // disposed when the block ends.
            using (TcpClient client = new TcpClient(args[0], int.Parse(args[1])))
            {
                NetworkStream stream = client.GetStream();
                Messenger device = new Messenger(new TcpMessageReader(stream), new TcpMessageWriter(stream), new TcpMessageFormatter(), new TcpMessageParser(), new ClearTextEncryptor(), new ClearTextDecryptor());

                // Cardholders start at record 1; the first empty record ends the table.
                RequestCardholderRecord cardholderRequest = new RequestCardholderRecord();
                // The loop has no upper bound, so it ends only at an empty record or an exception.
                for (cardholderRequest.RecordID = 1; ; cardholderRequest.RecordID++)
                {
                    Message reply = device.WriteMessageAndReadToResponse(cardholderRequest);
                    // Length is checked before converting, so records 1–2 present and 3 empty
                    // prints two cardholders.
                    if (new RecordResponse(reply).RecordLength == 0)
                        break;
                    CardholderRecord cardholder = (CardholderRecord)cardholderRequest.CreateResponseType(reply);
                    Console.WriteLine("Cardholder {0}: {1} {2} {3}, {4}, site {5} card {6}, valid {7:yyyy-MM-dd} to {8:yyyy-MM-dd}",
                        cardholder.RecordID, cardholder.FirstName, cardholder.MiddleInitial, cardholder.LastName, cardholder.CompanyName,
                        cardholder.SiteCode, cardholder.CardCode, cardholder.ActivationDate, cardholder.ExpirationDate);
                }

                RequestHolidayRecord holidayRequest = new RequestHolidayRecord();
                // This request keeps its default RecordID and, unlike cardholders, skips the
                // empty-record check.
                HolidayRecord holiday = (HolidayRecord)holidayRequest.CreateResponseType(device.WriteMessageAndReadToResponse(holidayRequest));
                // Trailing NUL padding is trimmed from the description.
                Console.WriteLine("Holiday {0}: {1:yyyy-MM-dd} {2} ({3})", holiday.RecordID, holiday.Date, holiday.Description.TrimEnd('\0'), holiday.HolidayGroup);
            }
        }
    }
}
