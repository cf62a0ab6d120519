namespace garbenia.device.sdk
{
  /// <summary>
  /// Defines a request to set the database signature.  This is always fired when a device stack
  /// is initialized.
  /// </summary>
  public class SetDatabaseSignature : RequestMessage
  {
    const string COMMAND = "SSG";

    /// <summary>
    /// Gets the static command word for this message.  Overrides the base implementation.
    /// </summary>
    public static string CommandWord { get { return COMMAND; } }

    /// <summary>
    /// Gets the static command response word for this message.
    /// </summary>
    public static string ResponseWord
    { get { return ConfirmDatabaseSignature.CommandWord; } }

    /// <summary>
    /// Gets the command word.
    /// </summary>
    public override string Command
    {
      get
      {
        return CommandWord;
      }
    }

    /// <summary>
    /// Gets the expected response command.
    /// </summary>
    public override string ExpectedResponse
    {
      get
      {
        return ResponseWord;
      }
    }

    public override Message CreateResponseType(Message source)
    {
      // The reply type matches ResponseWord, so a "SSG" request is answered by the database
      // signature confirmation.
      return new ConfirmDatabaseSignature(source);
    }

    protected override string FormatData()
    {
      // The signature is the whole data field, one 16-bit value. It is written with the same flag
      // that ParseData reads it with, so the two round-trip.
      return DataFormatter.FormatUInt16(DatabaseSignature, false);
    }

    protected override int ParseData(string unparsedString)
    {
      int currentIndex = 0;
      DatabaseSignature = DataParser.ParseUInt16(unparsedString, ref currentIndex, false);
      return currentIndex;
    }

    /// <summary>
    /// Gets or sets the database signature.
    /// </summary>
    /// <value>The database signature.</value>
    public ushort DatabaseSignature { get; set; }
  }
}
