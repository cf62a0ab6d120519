using System;
using System.Linq;

namespace garbenia.device.sdk
{
  /// <summary>
  /// Defines a record updated/add message that tries to send a PointRecord which maps to a 32-byte record.  Even though records in 
  /// the stack may vary in length, the format for an update message is to use this type of message which prefixes the data with
  /// a table id and record length.
  /// </summary>
  public class UpdateRecord : RequestMessage
  {

    #region constants

    const string COMMAND = "ADD";
    const string EXPECTED_RESPONSE = "CNF";

    #endregion


    /// <summary>
    /// Defines a 'ADD' The ADD point applies when you include a database record type or point type you want to update.
    /// </summary>
    public UpdateRecord()
    {
      TableID = TableIndex.Point;
      RecordID = 0;
      RecordLength = 0;

      Random rand = new Random();
      // Random.Next excludes its upper bound, so the code is always between 1 and 254, never 0 or
      // 255.
      ConfirmationCode = (byte)rand.Next(1, 255);
    }

    /// <summary>
    /// Fields are left at their defaults here until ParseData fills them from the source data.
    /// </summary>
    public UpdateRecord(Message source)
      : base(source)
    {
    }

    /// <summary>
    /// Converts an existing record response to an update record.
    /// </summary>
    /// <param name="source">The record to expose as a 'ADD'.</param>
    public UpdateRecord(RecordResponse source)
    {
      // This constructor does not chain to base(source). The request defaults apply: no disconnect
      // and a 5000 ms timeout.
      TableID = source.TableID;
      RecordID = source.RecordID;
      // Only the low byte of the 16-bit length survives. For example, 0x0120 becomes 0x20.
      RecordLength = (byte)(source.RecordLength & 0xFF);

      Random rand = new Random();
      ConfirmationCode = (byte)rand.Next(1, 255);
    }


    public override Message CreateResponseType(Message source)
    {
      return new ConfirmRecordChange(source);
    }

    protected override int ParseData(string unparsedString)
    {
      // The layout is fixed at ten hex characters: 2 code, 2 table, 4 record, 2 length. Shorter
      // input throws here before Substring would.
      if (unparsedString.Length < 10)
        throw new ArgumentException();

      int temp;
      // The TryParse result is not checked. A field that is not valid hex leaves temp at 0, so it
      // reads as zero instead of throwing.
      int.TryParse(unparsedString.Substring(0, 2), System.Globalization.NumberStyles.HexNumber,
                  System.Globalization.CultureInfo.InvariantCulture, out temp);
      ConfirmationCode = Convert.ToByte(temp);

      int.TryParse(unparsedString.Substring(2, 2), System.Globalization.NumberStyles.HexNumber,
                  System.Globalization.CultureInfo.InvariantCulture, out temp);
      TableID = (TableIndex)((byte)temp);

      int.TryParse(unparsedString.Substring(4, 4), System.Globalization.NumberStyles.HexNumber,
                  System.Globalization.CultureInfo.InvariantCulture, out temp);
      // Four hex digits reach at most 0xFFFF, which fits UInt16.
      RecordID = Convert.ToUInt16(temp);

      int.TryParse(unparsedString.Substring(8, 2), System.Globalization.NumberStyles.HexNumber,
                  System.Globalization.CultureInfo.InvariantCulture, out temp);
      RecordLength = Convert.ToByte(temp);

      // Always ten characters are consumed, and anything past them is ignored.
      return 10;
    }

    protected override string FormatData()
    {
      System.Text.StringBuilder builder = new System.Text.StringBuilder();

      // Same order as ParseData. For example, code 0x5A, table 0x03, record 0x012A and length 0x20
      // give "5A03012A20".
      builder.Append(ConfirmationCode.ToString("X2"));
      builder.Append(((byte)TableID).ToString("X2"));
      builder.Append(RecordID.ToString("X4"));
      builder.Append(RecordLength.ToString("X2"));

      return builder.ToString();
    }

    /// <summary>
    /// The confirmation code for this record change.  The response will be matched using this code.
    /// It will be echoed back in the response and must match the code by class comparison to accept the response
    /// as valid.
    /// </summary>
    public byte ConfirmationCode { get; set; }

    /// <summary>
    /// The record ID to update or add.  If the record ID is 0 then the stack has to assign a record.  Refer to the 
    /// specifications for more detail on record IDs and bounds.
    /// </summary>
    /// <value>The record ID.</value>
    public ushort RecordID { get; set; }

    /// <summary>
    /// The table index associated with this update.  Refer to the specifications for table setup and bounds.
    /// </summary>
    /// <value>The record ID.</value>
    public TableIndex TableID { get; set; }

    /// <summary>
    /// The length of this record to send.  Refer to the specifications for the appropriate lengths based on the device type,
    /// table id and record id.
    /// </summary>
    /// <value>The record ID.</value>
    public byte RecordLength { get; set; }

    /// <summary>
    /// Override the base command to return the string 'ADD'.  Unfortunately the specific record types extended from this type
    /// will <b>not</b> behave in this way nor is there a way to force this behavior.  Dynamically dispatching a method with
    /// the new keyword on override separates the virtual table entries.  So if you define a new type inheriting from this
    /// one and cast it to UpdateRecord it will return ADD but if you cast it to the derived type you will get the derived
    /// commands.
    /// </summary>
    /// <value>Always returns 'ADD'.</value>
    public override string Command { get { return COMMAND; } }

    /// <summary>
    /// Override the base command to return the expected response to this command which is 'CNF'.
    /// </summary>
    /// <value>Always returns 'CNF'.</value>
    public override string ExpectedResponse
    {
      // This does not depend on the record type, so every subclass that keeps this getter expects
      // "CNF".
      get { return EXPECTED_RESPONSE; }
    }

    /// <summary>
    /// Defines the static command word so that is determinable by static methods.  This is replicated in the instnace specfific
    /// method CommandWord so it can be overriden in an instance of this class.
    /// </summary>
    public static string CommandWord { get { return COMMAND; } }
  }
}
