namespace garbenia.device.sdk
{
  /// <summary>
  /// Defines a message for getting a point record from a device.  Point records are used to identify specific types of devices and their configurations.  It this should be relied
  /// upon to read configuration data from a device to determine proper communications methods with that device.
  /// </summary>
  public class RequestPointRecord : RecordRequest
  {
    public RequestPointRecord()
    {
      // Points the base record request at the point table; replies to it are read as a
      // PointRecord.
      TableID = TableIndex.Point;
    }

    public override Message CreateResponseType(Message source)
    {
      return new PointRecord(source);
    }
  }

}
