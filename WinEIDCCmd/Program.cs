/*
 * Takes host, port, folder and an optional -events flag; constructing eIDCBackup runs the backup,
 * and bad arguments or any exception return 1, success 0.
 */
using System;

namespace eIDCBackup
{
	public class Program
	{
		public static int Main( String[] args ) {
			int port;
			if ( args.Length < 3 || !int.TryParse( args[ 1 ], out port ) ) {
				Console.WriteLine( "Usage: WinEIDCCmd <hostname> <port> <folder> [-events]" );
				return 1;
			}
			try {
				new eIDCBackup( args[ 0 ], port, args[ 2 ], args.Length > 3 && args[ 3 ] == "-events" );
			} catch ( Exception e ) {
				Console.Error.WriteLine( e.Message );
				return 1;
			}
			return 0;
		}
	}
}
