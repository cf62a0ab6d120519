/*
 * Connects to a device over TCP, reads its tables record by record through request and response
 * messages, collects them into a DeviceConfiguration dataset and writes that as XML. The
 * constructor stores the target and at once runs the whole backup. Most tables are read by asking
 * for the table size and then each record ID. The event log is read instead as a ring between
 * pointers fetched by getEventPointers. The stream and client are closed in a finally block even
 * when a request throws.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Linq;
using System.Data;

using garbenia.device.sdk;
using System.Diagnostics;

namespace eIDCBackup
{
	public class eIDCBackup
	{
		private int _port;
		private String _filename;
		private String _hostname = String.Empty;
		private Boolean _include_events;
		public eIDCBackup ( String hostname, int port, String foldername, Boolean includeEvents ) {
			_hostname = hostname;
			_port = port;
			// Dots in the hostname become dashes, and the current date is added as a four-digit
			// year and two-digit month and day, so the same host backed up again on the same day
			// gives the same filename.
			_filename = Path.Combine(foldername, String.Format("EIDCBackup_{0}_{1:d4}{2:d2}{3:d2}.bak", hostname.Replace(".", "-"), DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day));
			_include_events = includeEvents;
			// Errors from the connection or from parsing leave the constructor as exceptions, and
			// the Boolean result is discarded.
			BackupConfiguration();
		}
		private Boolean BackupConfiguration() {
			TcpClient client = null;
			NetworkStream nStream = null;
			try {
				client = new TcpClient( _hostname, _port );
				nStream = client.GetStream();
				Messenger device = new Messenger( new TcpMessageReader( nStream ), new TcpMessageWriter( nStream ), new TcpMessageFormatter(), new TcpMessageParser(), new ClearTextEncryptor(), new ClearTextDecryptor() );
				DeviceConfiguration dconfig = new DeviceConfiguration();
				int recordID;
				String data = String.Empty;
				Message response;
				TableSizeRequest tableSizeRq = new TableSizeRequest();
				RecordRequest recordRq = new RecordRequest();
				// Every enum value from Point to DeviceAddress is visited in numeric order. A
				// value not handled by the switch falls through to the generic read, starting at
				// record 0.
				for ( TableIndex table = TableIndex.Point; table <= TableIndex.DeviceAddress; table++ ) {
					Console.Write( "Retrieving..." );
					// The first record ID requested: 1 for Cardholder and Range, 2 for Schedule,
					// otherwise 0.
					int i = 0;
					switch( table ) {
						case TableIndex.Point:
							Console.WriteLine( "Points " );
							break;
						case TableIndex.CardholderIndex:
							Console.WriteLine( "CardholderIndex " );
							// Intentionally skip cholder index
							continue;
						case TableIndex.Cardholder:
							Console.WriteLine( "Cardholders " );
							i = 1;
							break;
						case TableIndex.WiegandFormat:
							Console.WriteLine( "Wiegand Formats " );
							break;
						case TableIndex.Holiday:
							Console.WriteLine( "Holidays " );
							break;
						case TableIndex.Schedule:
							Console.WriteLine( "Schedules " );
							i = 2;
							break;
						case TableIndex.Range:
							Console.WriteLine( "Ranges " );
							i = 1;
							break;
						case TableIndex.PrivilegeGroup:
							Console.WriteLine( "Privilege Groups " );
							break;
						case TableIndex.EventLog:
							Console.WriteLine( "Event Log " );
							// When events are excluded, no Tables row is added for the event log.
							if (!_include_events) 
								continue;
							DeviceConfiguration.TablesRow tableRecord = dconfig._Tables.AddTablesRow( ( int ) table );
							tableSizeRq.TableID = TableIndex.EventLog;
							response = device.WriteMessageAndReadToResponse( tableSizeRq );
							TableSizeResponse eventSizeRsp = new TableSizeResponse( response );
							// The size here is parsed as hex from Data, not taken from TableSize
							// as in the generic read.
							int tableSize = int.Parse( eventSizeRsp.Data, System.Globalization.NumberStyles.HexNumber );
							getEventPointers( device, dconfig );
							int endPointer = int.Parse( dconfig.EventPointers[ 0 ].End, System.Globalization.NumberStyles.HexNumber );
							int startPointer = int.Parse( dconfig.EventPointers[ 0 ].Start, System.Globalization.NumberStyles.HexNumber );
							// This check keeps the wrap-around loop below from dividing by zero or
							// never reaching startPointer.
							if ( tableSize <= 0 || startPointer < 0 || startPointer >= tableSize || endPointer < 0 || endPointer >= tableSize ) {
								throw new InvalidDataException( String.Format( "Event log size {0} or pointers {1}/{2} reported by the device are out of range.", tableSize, endPointer, startPointer ) );
							}
							// Reads forward from endPointer, wrapping at tableSize and stopping
							// before startPointer. Example: size 256, end 250, start 3 reads 250
							// to 255, then 0 to 2, which is nine records. If the pointers are
							// equal, nothing is read.
							for ( recordID = endPointer; recordID != startPointer; recordID = ( recordID + 1 ) % tableSize ) {
								recordRq.TableID = TableIndex.EventLog;
								recordRq.RecordID = ( ushort ) recordID;
								response = device.WriteMessageAndReadToResponse( recordRq );
								data = response.Data.TrimEnd( '\r', '\0' );
								Trace.WriteLine(String.Format( "[{0}] READING: {1} {2}", DateTime.Now, response.Command, data ));

								dconfig.TableData.AddTableDataRow( tableRecord, recordID, data );
							}
							// Skips the generic table read below, since the event records are
							// already stored.
							continue;
						case TableIndex.Calendar:
							Console.WriteLine( "Calendars " );
							break;
						case TableIndex.DeviceAddress:
							Console.WriteLine( "Device Info" );
							break;
					}
					DeviceConfiguration.TablesRow row = dconfig._Tables.AddTablesRow( ( int ) table );
					tableSizeRq.TableID = table;
				   response = device.WriteMessageAndReadToResponse( tableSizeRq );
				   TableSizeResponse tableSizeRsp = new TableSizeResponse( response );
					int size = tableSizeRsp.TableSize;
					for ( recordID = i; recordID < size; recordID++ ) {
						recordRq.TableID = table;
						recordRq.RecordID = ( ushort ) recordID;
						response = device.WriteMessageAndReadToResponse( recordRq );
						data = response.Data.TrimEnd( '\r', '\0' );
						Trace.WriteLine( String.Format( "[{0}] READING: {1} {2}", DateTime.Now, response.Command, data ) );
						// If the untrimmed data has a hex byte of zero at characters 10 and 11,
						// the loop ends. That record and all later IDs are not stored.
						if ( response.Data.Length >= 12 && int.Parse( response.Data.Substring( 10, 2 ), System.Globalization.NumberStyles.HexNumber ) == 0 ) {
							break;
						}
						dconfig.TableData.AddTableDataRow( row, recordID, data );
					}
				}
				// The file is written only after every table has been read, so an exception
				// earlier leaves no file.
				dconfig.WriteXml( _filename );
			} finally {
				if (nStream != null)
					nStream.Close();
				if (client != null)
					client.Close();
			}
			return true;
		}
		private static void getEventPointers( Messenger device, DeviceConfiguration config ) {
		   // Events start out at 0xffff
		   RequestEventLogEntry requestEvent = new RequestEventLogEntry();
		   // The newest entry is requested first and the oldest second. Four hex characters from
		   // offset 12 of each are stored as the two pointer values.
		   requestEvent.RecordID = RequestEventLogEntry.NEWEST_EVENT_RECORD_ID;
		   Message response = device.WriteMessageAndReadToResponse( requestEvent );
		   EventNotification notify = new EventNotification( response );
		   requestEvent.RecordID = RequestEventLogEntry.OLDEST_EVENT_RECORD_ID;
		   response = device.WriteMessageAndReadToResponse( requestEvent );
		   EventNotification notify2 = new EventNotification( response );
		   config.EventPointers.AddEventPointersRow( notify.Data.Substring( 12, 4 ), notify2.Data.Substring( 12, 4 ) );
		}

		/*
		 * The event pointers are taken from the configuration data.
		 */
		private static void setEventPointers( Messenger device, DeviceConfiguration config ) {
			// Acts only when exactly one pointer row exists. Start is sent as the head pointer and
			// End as the tail.
			if ( config.EventPointers.Count == 1 ) {
				SetEventPointers pointers = new SetEventPointers();
				pointers.HeadPointer = UInt16.Parse( config.EventPointers[ 0 ].Start, System.Globalization.NumberStyles.HexNumber );
				pointers.TailPointer = UInt16.Parse( config.EventPointers[ 0 ].End, System.Globalization.NumberStyles.HexNumber );
				device.WriteMessageAndReadToResponse( pointers );
			}
		}
	}
}
