using System;

namespace garbenia.device.sdk
{
  /// <summary>
  /// This is used to define a point record update message.  This message is most specific for setting device data to points
  /// within the device stack.  In order to communicate with a device these messages should be relied upon to read configuration
  /// data and determine proper communications methods.
  /// </summary>
  public class UpdatePointRecord : UpdateRecord
  {
    /// <summary>
    /// Defaults shared by every point update. Subclass constructors run after this and replace the
    /// point type, flags, tick and record length as needed.
    /// </summary>
    public UpdatePointRecord()
    {
      TableID = TableIndex.Point;
      DeviceID = 0x12c;
      Status = new PointStatus();
      Tick = 0;
      PointType = PointType.Null;
      RecordStatus = RecordStatus.Active;
      RecordLength = 66;
    }

    public UpdatePointRecord(Message source)
      : base(source)
    {
    }

    /// <summary>
    /// Creates an UpdatePointRecord (UPD) message from a PointRecord.  The PointRecord is only
    /// able to parse what it was formatted for which is a direct response message.  So it is
    /// necessary to convert this into the proper format since it is intended to send an update.
    /// </summary>
    /// <param name="record">The record which defines common point data.</param>
    public UpdatePointRecord(PointRecord record)
      : base(record)
    {
      // Copies the common point fields so that subclass constructors only need to copy their own
      // fields after this.
      DeviceID = record.DeviceID;
      Driver = record.Driver;
      Flags = record.Flags;
      Offset = record.Offset;
      PointID = record.PointID;
      PointType = record.PointType;
      RecordStatus = record.RecordStatus;
      Status = record.Status;
      Tick = record.Tick;
    }


    protected override int ParseData(string unparsedString)
    {
      // currentIndex marks the end of the fields read by the base class.
      int currentIndex = base.ParseData(unparsedString);

      // force this parsing to ensure the 2 byte padding that is added on the reply to 
      // conform to the 4 byte alignment
      PointRecord record = new PointRecord();
      // PointRecord is given the whole string and parses it in its own layout. The offset returned
      // below is computed separately from that parse.
      record.Data = unparsedString;

      DeviceID = record.DeviceID;
      Driver = record.Driver;
      Flags = record.Flags;
      Offset = record.Offset;
      PointID = record.PointID;
      PointType = record.PointType;
      RecordStatus = record.RecordStatus;
      Status = record.Status;
      Tick = record.Tick;

      // Subclasses continue parsing from this offset. The 36 must equal the width of the point
      // fields PointRecord reads, or every subclass field shifts.
      return currentIndex + 36; // the point fields the record just read
    }

    protected override string FormatData()
    {
      System.Text.StringBuilder builder = new System.Text.StringBuilder(100);
      builder.Append(base.FormatData());

      // Add padding and remove the table and record length
      PointRecord record = new PointRecord();
      record.DeviceID = DeviceID;
      record.Driver = Driver;
      record.Flags = Flags;
      record.Offset = Offset;
      record.PointID = PointID;
      record.PointType = PointType;
      record.RecordStatus = RecordStatus;
      record.Status = Status;
      record.Tick = Tick;

      // base.FormatData has already written this message's header. The 10 skipped characters must
      // equal the width of PointRecord's leading fields.
      builder.Append(record.Data.Substring(10));

      return builder.ToString();
    }

    #region appended fields

    /// <value> The record status.</value>
    public RecordStatus RecordStatus { get; set; }

    /// <value> The device ID.</value>
    public ushort DeviceID { get; set; }

    /// <value> The point ID.</value>
    public ushort PointID { get; set; }

    /// <value> The offset.</value>
    public ushort Offset { get; set; }

    /// <value> The driver.</value>
    public ushort Driver { get; set; }

    /// <value> The flags.</value>
    public PointFlagMasks Flags { get; set; }

    /// <value> The status.</value>
    public PointStatus Status { get; set; }

    /// <value> The tick.</value>
    public ushort Tick { get; set; }

    /// <value> Type of the point.</value>
    public PointType PointType { get; set; }

    #endregion
  }
}
