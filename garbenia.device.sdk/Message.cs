using System;
using System.Linq;
using System.Text;

namespace garbenia.device.sdk
{
  /// <summary>
  /// This is the base message class, it handles the true protocol message format.  All messages are comprised of
  /// an XML definition with the XML data included, it starts with a message like
  /// <?xml version="1.0"?><Data></Data>
  /// The specific messages that are sent in the XML must fit in the format
  ///
  /// <2 Character Hex Protocol Version><space><4 Character Hex Desination ID><space><4 Character Hex Source ID><space><3 Character Command><optional space and data><CR><NULL>
  /// A simple example is B2 FFFF 0001 CFP<CR><NULL>
  ///
  /// The message parses the first few bytes of the message and leaves the rest alone.  The derived classes define the exact format of the messages sent to and received from a device.
  /// </summary>
  public class Message
  {
    /// <summary>
    /// All messages where the destinationid == DESTINATIONID_ALL then the message is sent to all devices.  The message is rejected unless it is sent from the host.
    /// </summary>
    public const ushort DESTINATIONID_ALL = 0;

    /// <summary>
    /// All messages where the sourceid == SOURCEID_HOST indicate that the message originated from at least the controlling software and may have also originated from the host.
    /// </summary>
    public const ushort SOURCEID_HOST = 0xFFFF;

    /// <summary>
    /// These are the positions of the space-separated fields in a raw message.
    /// </summary>
    const int versionIndex = 0;
    const int destinationIndex = 1;
    const int sourceIndex = 2;
    const int commandIndex = 3;
    const int dataIndex = 4;

    protected string messageData;

    public Message()
    {
      ProtocolVersion = 1;
      DestinationID = DESTINATIONID_ALL;
      SourceID = SOURCEID_HOST;
    }

    /// <summary>
    /// The copy goes through Data, so the source's FormatData output is decoded by this type's
    /// ParseData. A null source leaves the header defaults.
    /// </summary>
    public Message(Message message)
    {
      ProtocolVersion = 1;
      DestinationID = DESTINATIONID_ALL;
      SourceID = SOURCEID_HOST;

      if (message != null)
      {
        ProtocolVersion = message.ProtocolVersion;
        SourceID = message.SourceID;
        DestinationID = message.DestinationID;
        Command = message.Command;

        Data = message.Data;
      }
    }

    void ParseMessage(byte[] rawBytes)
    {
      string s = Encoding.ASCII.GetString(rawBytes);
      // Splitting into at most 5 parts keeps any spaces inside the data in the last part.
      // RemoveEmptyEntries stops repeated spaces from shifting the fields.
      string[] parts = s.Split(new char[] { ' ' }, 5, StringSplitOptions.RemoveEmptyEntries);

      // With fewer than four fields, every property keeps its previous value and no error is
      // raised.
      if (parts.Length >= 4)
      {
        int temp;
        // A field that is not hex leaves temp at 0. A value out of range, such as "1FF" for the
        // version or "FFFFFFFF" (which parses as -1), makes Convert throw OverflowException.
        int.TryParse(parts[versionIndex], System.Globalization.NumberStyles.HexNumber,
                    System.Globalization.CultureInfo.InvariantCulture, out temp);
        ProtocolVersion = Convert.ToByte(temp);

        int.TryParse(parts[destinationIndex], System.Globalization.NumberStyles.HexNumber,
                    System.Globalization.CultureInfo.InvariantCulture, out temp);
        DestinationID = Convert.ToUInt16(temp);

        int.TryParse(parts[sourceIndex], System.Globalization.NumberStyles.HexNumber,
                    System.Globalization.CultureInfo.InvariantCulture, out temp);
        SourceID = Convert.ToUInt16(temp);

        Command = parts[commandIndex];

        // When there is no data part, the command is the last field and still carries the CR and
        // NUL terminators.
        Command = Command.TrimEnd(new char[] { '\r', '\n', '\0' });

        if (parts.Length >= 5)
        {
          // Setting Data runs the virtual ParseData, so derived types decode their fields here.
          Data = parts[dataIndex].TrimEnd(new char[] { '\r', '\n', '\0' });
        }
      }
    }


    const string MESSAGEFORMAT = "{0} {1} {2} {3}";
    byte[] FormatMessage()
    {

      // For example, version 1, destination 0, source 0xFFFF and command "CFP" give "01 0000 FFFF
      // CFP".
      string s = string.Format(MESSAGEFORMAT, ProtocolVersion.ToString("X2"), DestinationID.ToString("X4"), SourceID.ToString("X4"), Command);

      if (Data != null && Data.Length > 0)
        s = s + " " + Data;

      // Every formatted message ends in CR followed by NUL.
      s = s + '\r' + '\0';

      return Encoding.ASCII.GetBytes(s);
    }


    /// <summary>
    /// The base parser keeps the text as it is and returns its length, or 0 for null or empty.
    /// Derived types start their own parsing at that position.
    /// </summary>
    protected virtual int ParseData(string unparsedString)
    {
      messageData = unparsedString;
      if (!String.IsNullOrEmpty(unparsedString))
        return unparsedString.Length;

      return 0;
    }

    protected virtual string FormatData()
    {
      return messageData;
    }

    public byte ProtocolVersion { get; set; }
    public ushort SourceID { get; set; }
    public ushort DestinationID { get; set; }
    public virtual string Command { get; set; }


    /// <summary>
    /// This sets and gets the message data, it has to be overriden if there are needs to add additional parsing elements for setting
    /// Data and formatting it before a get
    /// </summary>
    public string Data
    {
      // Data is rebuilt from the fields on every read and parsed again on every write.
      get { return FormatData(); }
      set { ParseData(value); }
    }


    /// <summary>
    /// This is the complete message.  Setting this will parse the existing message out into its components
    /// when retrieved it returns the full message
    /// </summary>
    public byte[] RawBytes
    {
      get { return FormatMessage(); }
      set { ParseMessage(value); }
    }
  }
}
