using System;

namespace garbenia.device.sdk
{
  /// <summary>
  /// Defines a message requesting a record (point, range, schedule, etc).
  /// </summary>
  public class RecordRequest : RequestMessage
  {
    const string COMMAND = "SEL";

    /// <summary>
    /// Instantiates a new instance of this class.
    /// </summary>
    public RecordRequest()
    {
      // A request built without further setup targets the point table.
      TableID = TableIndex.Point;
    }

    /// <summary>
    /// Returns the static command word for this request.
    /// </summary>
    public static string CommandWord
    {
      get { return COMMAND; }
    }


    /// <summary>
    /// Returns the static command word for response to this request.
    /// </summary>
    public static string ResponseWord
    {
      get { return RecordResponse.CommandWord; }
    }

    /// <summary>
    /// Gets the command for this request.
    /// </summary>
    public override string Command
    {
      get { return CommandWord; }
    }


    /// <summary>
    /// Gets the expected response for this request.
    /// </summary>
    public override string ExpectedResponse
    {
      get
      {
        return ResponseWord;
      }
    }

    /// <summary>
    /// The record ID of the record to get based on table ID.  Please refer to the specific table type
    /// for record bounds and behavior.
    /// </summary>
    /// <value>The record ID.</value>
    public ushort RecordID { get; set; }

    /// <summary>
    /// The table ID to get the record from.  Refer to the specifications for proper bounds.
    /// </summary>
    /// <value>The table index.</value>
    public TableIndex TableID { get; set; }


    /// <summary>
    /// Wraps the raw reply so its data is read as a table, record and length header.
    /// </summary>
    public override Message CreateResponseType(Message source)
    {
      return new RecordResponse(source);
    }

    protected override string FormatData()
    {
      // Two hex digits for the table and then four for the record. For example, table 0x03 and
      // record 0x012A give "03012A". ParseData must read the fields in this same order.
      return String.Format("{0:X2}{1:X4}", (byte)TableID, RecordID);
    }

    protected override int ParseData(string unparsedString)
    {
      int currentIndex = 0;
      TableID = (TableIndex)DataParser.ParseByte(unparsedString, ref currentIndex);
      // The record ID follows the table byte. Reordering either side breaks round-tripping with
      // FormatData.
      RecordID = DataParser.ParseUInt16(unparsedString, ref currentIndex, false);
      return currentIndex;
    }
  }
}
