using System;

namespace garbenia.device.sdk
{
  /// <summary>
  /// Defines base point record.
  /// </summary>
  /// <note>
  /// It is completely acceptable to change the point type, status, and elements only for the current channel for the DT that was opened.  Other channels can continue to communciate when a DT has 
  /// been selected.  
  /// 
  /// If a command other than a direct command to the DT address is sent while a command is selected, then the RMON protocol still operates for the selected channel (otherwise the 
  /// selected addessed device would be non-recoverable) and any other point type processing continues as well, providing for device polling non-recoverablity.  This should really be avoided.
  /// </note>
  public class PointRecord : RecordResponse
  {
    /// <summary>
    /// Defines the point record.
    /// </summary>
    public PointRecord()
    {
      // These defaults are what FormatData writes for a new record. PointID, Offset, Driver and
      // Flags stay at 0.
      TableID = TableIndex.Point;
      DeviceID = 0x12c;
      Status = new PointStatus();
      Tick = 0;
      PointType = PointType.Null;
      RecordStatus = RecordStatus.Active;
      RecordLength = 66;
    }

    public PointRecord(Message source)
      : base(source)
    {
    }

    /// <summary>
    /// Fields must be read in exactly the order FormatData writes them. Each call advances
    /// currentIndex past what it consumed.
    /// </summary>
    protected override int ParseData(string unparsedData)
    {
      int currentIndex = base.ParseData(unparsedData);

      RecordStatus = (RecordStatus)DataParser.ParseByte(unparsedData, ref currentIndex);
      // The padding byte is read only to keep the index aligned. Its value is dropped, and
      // FormatData always writes 0 in its place.
      DataParser.ParseByte(unparsedData, ref currentIndex);

      // Every field here passes true as the third argument, and FormatData passes the same. Both
      // sides must agree.
      DeviceID = DataParser.ParseUInt16(unparsedData, ref currentIndex, true);
      PointID = DataParser.ParseUInt16(unparsedData, ref currentIndex, true);
      Offset = DataParser.ParseUInt16(unparsedData, ref currentIndex, true);
      Driver = DataParser.ParseUInt16(unparsedData, ref currentIndex, true);
      Flags = (PointFlagMasks)DataParser.ParseUInt16(unparsedData, ref currentIndex, true);
      // PointStatus keeps only one byte, so the high byte of this 16-bit field is lost. For
      // example, 0x0105 is stored as 0x05 and written back as 0x0005.
      Status = new PointStatus(DataParser.ParseUInt16(unparsedData, ref currentIndex, true));
      Tick = DataParser.ParseUInt16(unparsedData, ref currentIndex, true);
      PointType = (PointType)DataParser.ParseUInt16(unparsedData, ref currentIndex, true);

      return currentIndex;
    }

    protected override string FormatData()
    {
      System.Text.StringBuilder builder = new System.Text.StringBuilder();

      // Base fields come first, matching the order in ParseData.
      builder.Append(base.FormatData());
      builder.Append(DataFormatter.FormatByte((byte)RecordStatus));
      builder.Append(DataFormatter.FormatByte(0)); // padding

      builder.Append(DataFormatter.FormatUInt16(DeviceID, true));
      builder.Append(DataFormatter.FormatUInt16(PointID, true));
      builder.Append(DataFormatter.FormatUInt16(Offset, true));
      builder.Append(DataFormatter.FormatUInt16(Driver, true));
      builder.Append(DataFormatter.FormatUInt16((ushort)Flags, true));
      // Status is dereferenced here. The default constructor and ParseData both set it.
      builder.Append(DataFormatter.FormatUInt16(Status.Bits, true));
      builder.Append(DataFormatter.FormatUInt16(Tick, true));
      builder.Append(DataFormatter.FormatUInt16((ushort)PointType, true));

      return builder.ToString();
    }

    #region appended fields


    /// <value> The device ID.</value>
    public ushort DeviceID { get; set; }

    /// <value> The driver.</value>
    public ushort Driver { get; set; }

    /// <value> The flags.</value>
    public PointFlagMasks Flags { get; set; }

    /// <value> The offset.</value>
    public ushort Offset { get; set; }

    /// <value> The point ID.</value>
    public ushort PointID { get; set; }

    /// <value> Type of the point.</value>
    public PointType PointType { get; set; }

    /// <value> The record status.</value>
    public RecordStatus RecordStatus { get; set; }

    /// <value> The status.</value>
    public PointStatus Status { get; set; }

    /// <value> The tick.</value>
    public ushort Tick { get; set; }
    #endregion
  }
}
