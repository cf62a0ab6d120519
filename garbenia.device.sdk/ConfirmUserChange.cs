namespace garbenia.device.sdk
{
  /// <summary>
  /// Defines a confirmation for the replace all users command.  This is mostly used 
  /// for stack and device communcation.  
  /// </summary>
  public class ConfirmUserChange : Message
  {
    const string COMMAND = "CFU";

    public ConfirmUserChange()
    {
    }

    public ConfirmUserChange(Message source)
      : base(source)
    {

    }

    /// <summary>
    /// The data is a single byte holding the confirmation code. The returned index tells the caller
    /// how many characters were consumed.
    /// </summary>
    protected override int ParseData(string unparsedData)
    {
      int currentIndex = 0;
      ConfirmationCode = DataParser.ParseByte(unparsedData, ref currentIndex);
      return currentIndex;
    }

    protected override string FormatData()
    {
      return DataFormatter.FormatByte(ConfirmationCode);
    }

    /// <summary>
    /// Gets the static command word associated with this message.
    /// </summary>
    public static string CommandWord { get { return COMMAND; } }

    /// <summary>
    /// Gets the command word defined by the message.  Overriden from the base message impl.
    /// </summary>
    public override string Command
    {
      get { return COMMAND; }
      // Only the base value is set here. The getter above always returns "CFU", so assigning
      // Command never changes what this type reports.
      set
      {
        base.Command = value;
      }
    }

    /// <summary>
    /// The message confirmation code.
    /// </summary>
    public byte ConfirmationCode { get; set; }
  }
}
