/*
 * Point update message for an anti-passback communication point that adds one DeviceSubscriber
 * value after the update point fields. Formatting appends it after the base text. Parsing reads it
 * from the index the base parse returns, so the two methods stay in step.
 */
using System;


namespace garbenia.device.sdk
{
  /// <summary>
  /// Obsolete type which does not map to any existing point.  Should use UpdateAntiPassbackRecord instead.
  /// </summary>
  [Obsolete("This point type does not exist")]
  public class UpdateAntiPassbackSubscriberRecord : UpdatePointRecord
  {
    const PointFlagMasks IPOINT_FLAG_SERVICE = PointFlagMasks.IPOINT_FLAG_INITIAL_TICK_EN | PointFlagMasks.IPOINT_FLAG_INITIAL_FORCE_EVENT_EN | PointFlagMasks.IPOINT_FLAG_POINT_ENABLED | PointFlagMasks.IPOINT_FLAG_INITIAL_POINT_FORCE_EVENT;

    public UpdateAntiPassbackSubscriberRecord()
    {
      Flags = IPOINT_FLAG_SERVICE;
      PointType = PointType.AntiPassbackCommunication;
    }

    public UpdateAntiPassbackSubscriberRecord(Message source)
      : base(source)
    {
    }

    /// <summary>
    /// The base conversion copies the shared point fields, and only the subscriber is copied here.
    /// </summary>
    public UpdateAntiPassbackSubscriberRecord(AntiPassbackSubscriberRecord record)
      : base(record)
    {
      DeviceSubscriber = record.DeviceSubscriber;
    }

    protected override string FormatData()
    {
      System.Text.StringBuilder builder = new System.Text.StringBuilder(200);
      builder.Append(base.FormatData());

      builder.Append(DataFormatter.FormatUInt16(DeviceSubscriber, true));

      return builder.ToString();
    }

    protected override int ParseData(string unparsedString)
    {
      // The subscriber is read directly after the offset that the base parse reports as consumed.
      int currentIndex = base.ParseData(unparsedString);

      DeviceSubscriber = DataParser.ParseUInt16(unparsedString, ref currentIndex, true);

      return currentIndex;
    }

    /// <value> The device subscriber.</value>
    public ushort DeviceSubscriber { get; set; }
  }
}
