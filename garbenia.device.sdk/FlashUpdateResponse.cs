namespace garbenia.device.sdk
{
  /// <summary>
  /// Defines a response to the flash update to firmware.  The device will enter
  /// flash mode before this message is returned.
  /// </summary>
  public class FlashUpdateResponse : Message
  {
    const string COMMAND = "CFP";

    /// <summary>
    /// Gets the static word used by this message.
    /// </summary>
    public static string CommandWord
    {
      get { return COMMAND; }
    }

    /// <summary>
    /// Overrides the base command to return the static command word.
    /// </summary>
    public override string Command
    {
      // Only a getter is overridden, so Command always reads "CFP". No data is parsed or formatted
      // by this type itself.
      get { return CommandWord; }
    }

    public FlashUpdateResponse()
    {
    }
  }
}
