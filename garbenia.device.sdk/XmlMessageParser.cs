using System;

namespace garbenia.device.sdk
{
  /// <summary>
  /// OBSOLETE message parser for XML formatted messages.  This is not a valid message
  /// format in the osdp v3 protocol.  However the interface now allows for new parsers
  /// to be implmented and they can be used to handle and apply Xml messages rather
  /// than the provided implementations.  
  /// </summary>
  public class XmlMessageParser : IMessageParser
  {

    // A message has to be surrounded in these tags as specified 
    const string OPENTTAG = "<DATA>";
    const string CLOSETAG = "</DATA>"; 


    /// <summary>
    /// Parses an Xml formatted message and returns  a Message class which encapsulates the
    /// logic to read Points and Records.
    /// </summary>
    /// <param name="message">The string containing a message extracted from a socket stream.</param>
    /// <returns>An osdp point or record message (or one of its derived types).</returns>
    public Message ParseMessage(string message)
    {
      Message outMessage = null;
      // Null or empty input returns null, and so does input with no opening tag.
      if (!String.IsNullOrEmpty(message))
      {
        int openTagIndex = message.IndexOf(OPENTTAG);
        if (openTagIndex >= 0)
        {
          // Moves past "<DATA>" so the content starts right after the tag.
          openTagIndex += OPENTTAG.Length;

          int closeTagIndex = message.IndexOf(CLOSETAG);

          // the close tag is missing if we are in raw mode
          // just assume the close tag is where the rest of the
          // string goes, this should never get used by normal sockets
          // received in raw mode
          if (closeTagIndex == -1)
            closeTagIndex = message.Length;

          // Turns the close position into a length for Substring. For "<DATA>AB</DATA>": start 6,
          // close 8, length 2, content "AB". If the close tag comes before the open tag, the
          // length is negative and Substring throws.
          closeTagIndex = closeTagIndex - openTagIndex;

          outMessage = new Message();
          // Encoding.Default depends on the system, so the same text may give different bytes on
          // different machines.
          outMessage.RawBytes = System.Text.Encoding.Default.GetBytes(message.Substring(openTagIndex, closeTagIndex));
        }
      }
      return outMessage;
    }
  }
}
