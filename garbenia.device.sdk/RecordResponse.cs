using System;


namespace garbenia.device.sdk
{
  /// <summary>
  /// Defines a database record sent from the device to the host.  A record is any type of Point Type in the osdp stack.  Please reference the specification document for the definition and format of the
  /// various records of point types which is returned in the data field of this message.  This method is capable of parsing any record type and exposes that in a general sense.
  /// </summary>
  public class RecordResponse : Message
  {
    const string COMMAND = "DAT";

    /// <summary>
    /// Instantiate a RecordResponse.
    /// </summary>
    public RecordResponse()
    {
    }

    /// <summary>
    /// Instantiate a RecordResponse from a base message.
    /// </summary>
    /// <param name="source">The message to convert to a RecordResponse.</param>
    public RecordResponse(Message source)
      : base(source)
    {
    }

    /// <summary>
    /// Get the static (dynamically dispatched) command word for this type of messsage.
    /// </summary>
    public static string CommandWord
    {
      get { return COMMAND; }
    }

    /// <summary>
    /// Gets the message specific command word.
    /// </summary>
    public override string Command
    {
      get { return COMMAND; }
    }

    /// <summary>
    /// Parses the base data from the record response.  This does not parse any specific types
    /// define in the record response.  The derived type will need to be responsible for doing
    /// this.
    /// </summary>
    /// <param name="unparsedString">The string to parse the data from.</param>
    /// <returns>The index of the last character parsed.</returns>
    protected override int ParseData(string unparsedString)
    {
      // Reads only the header: table byte, record ID, then record length. Record-specific data
      // after it is left to derived types, and the returned index marks where that data begins.
      int index = 0;

      TableID = (TableIndex)DataParser.ParseByte(unparsedString, ref index);
      RecordID = DataParser.ParseUInt16(unparsedString, ref index, false);
      RecordLength = DataParser.ParseUInt16(unparsedString, ref index, false);

      return index;
    }

    /// <summary>
    /// Formats the raw data for this record for output to the socket connection.  These bytes can be
    /// used directly during socket operations.
    /// </summary>
    /// <returns>An ASCII string containing the hexadecimal representations of the element values.</returns>
    protected override string FormatData()
    {
      System.Text.StringBuilder builder = new System.Text.StringBuilder();

      // The order must match ParseData. Only the header is written; no record body is appended
      // here.
      builder.Append(DataFormatter.FormatByte((byte)TableID));
      builder.Append(DataFormatter.FormatUInt16(RecordID, false));
      builder.Append(DataFormatter.FormatUInt16(RecordLength, false));

      return builder.ToString();
    }

    /// <summary>
    /// The record ID.  Based on documentation this can be 0 through 0xFFF.
    /// </summary>
    /// <value>The record ID.</value>
    public ushort RecordID { get; set; }

    /// <summary>
    /// The table index of the record.  Based on documentation this can be 0xFF, 0x00 through 0x0A, or 0x81.
    /// </summary>
    /// <value>The table index.</value>
    public TableIndex TableID { get; set; }

    /// <summary>
    /// The length of the record.  This is used to determine the amount of
    /// data remaining in the message that is raw data.
    /// </summary>
    /// <value>The length of the record.</value>
    public ushort RecordLength { get; set; }
  }
}
