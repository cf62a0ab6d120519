/*
 * Typed DataSet behind the backup file, with three tables. Tables holds table IDs, TableData holds
 * table ID, record ID and data text for each record, and EventPointers holds a start and an end
 * string. A table's Tables row must exist before its TableData rows are added, because
 * TableData.TableID is tied to Tables.TableID. The DataSet, table and column names become the
 * element names that WriteXml produces and that the backup tests read.
 */
using System;
using System.Data;

namespace eIDCBackup
{
	/*
	 * The backup file: one Tables row per table read, one TableData row per record
	 * and the event log pointers, written with DataSet.WriteXml.
	 */
	public class DeviceConfiguration : DataSet
	{
		public readonly _TablesDataTable _Tables = new _TablesDataTable();
		public readonly TableDataDataTable TableData = new TableDataDataTable();
		public readonly EventPointersDataTable EventPointers = new EventPointersDataTable();

		public DeviceConfiguration() {
			DataSetName = "DeviceConfiguration";
			Tables.Add( _Tables );
			Tables.Add( TableData );
			Tables.Add( EventPointers );
			// With default constraints, Relations.Add also makes Tables.TableID unique, and adding
			// a TableData row whose TableID has no Tables row then throws.
			Relations.Add( "Tables_TableData", _Tables.Columns[ "TableID" ], TableData.Columns[ "TableID" ] );
		}

		public class _TablesDataTable : DataTable {
			public _TablesDataTable() : base( "Tables" ) {
				Columns.Add( "TableID", typeof( int ) );
			}
			public TablesRow AddTablesRow( int TableID ) {
				TablesRow row = ( TablesRow ) NewRow();
				row[ "TableID" ] = TableID;
				Rows.Add( row );
				return row;
			}
			/// <summary>
			/// Overriding both this and NewRowFromBuilder makes NewRow build a TablesRow, so the
			/// cast in AddTablesRow holds.
			/// </summary>
			protected override Type GetRowType() {
				return typeof( TablesRow );
			}
			protected override DataRow NewRowFromBuilder( DataRowBuilder builder ) {
				return new TablesRow( builder );
			}
		}

		public class TablesRow : DataRow {
			internal TablesRow( DataRowBuilder builder ) : base( builder ) {
			}
		}

		public class TableDataDataTable : DataTable {
			public TableDataDataTable() : base( "TableData" ) {
				Columns.Add( "TableID", typeof( int ) );
				Columns.Add( "RecordID", typeof( int ) );
				Columns.Add( "Data", typeof( String ) );
			}
			public void AddTableDataRow( TablesRow parentTablesRow, int RecordID, String Data ) {
				// Takes TableID from the parent row, so the relation's constraint is met.
				Rows.Add( parentTablesRow[ "TableID" ], RecordID, Data );
			}
		}

		public class EventPointersDataTable : DataTable {
			public EventPointersDataTable() : base( "EventPointers" ) {
				Columns.Add( "Start", typeof( String ) );
				Columns.Add( "End", typeof( String ) );
			}
			public int Count {
				get { return Rows.Count; }
			}
			public EventPointersRow this[ int index ] {
				get { return ( EventPointersRow ) Rows[ index ]; }
			}
			public void AddEventPointersRow( String Start, String End ) {
				Rows.Add( Start, End );
			}
			protected override Type GetRowType() {
				return typeof( EventPointersRow );
			}
			protected override DataRow NewRowFromBuilder( DataRowBuilder builder ) {
				return new EventPointersRow( builder );
			}
		}

		public class EventPointersRow : DataRow {
			internal EventPointersRow( DataRowBuilder builder ) : base( builder ) {
			}
			public String Start {
				// A DBNull cell makes this cast throw InvalidCastException.
				get { return ( String ) this[ "Start" ]; }
			}
			public String End {
				get { return ( String ) this[ "End" ]; }
			}
		}
	}
}
