/*
 * Decodes fields from a hex-text message body. Each method reads at the position in offset and
 * advances offset past what it read, so a caller decodes a record by calling these in wire order
 * with one shared offset, as the ParseData overrides do. Multi-byte integers can be byte-reversed
 * first through DataHelper.ReverseBytes. Except in ParseString, reading past the end of the data
 * makes Substring throw.
 */
using System;
using System.Text;

namespace garbenia.device.sdk
{
    static class DataParser
    {
        /// <summary>
        /// Decodes up to length bytes of hex as ASCII. If the data runs out first, the rest of the
        /// buffer stays zero and shows up as NUL characters in the result.
        /// </summary>
        public static string ParseString(string data, ref int offset, int length)
        {
            byte[] buffer = new byte[length];

            int lcv = 0;
            while (lcv < length && offset < data.Length)
            {
                buffer[lcv++] = ParseByte(data, ref offset);
            }

            return Encoding.ASCII.GetString(buffer);
        }

        public static string ParseVariableString(string data, ref int offset)
        {
            string result = string.Empty;

            byte length = ParseByte(data, ref offset);

            if (length > 0)
            {
                // The length byte is hex, but the text after it is taken as raw characters, not
                // hex pairs, so offset advances by length and not by 2 * length.
                result = data.Substring(offset, length);
                offset += length;
            }

            return result;
        }

        public static UInt32 ParseUInt32(string data, ref int offset, bool reverseBytes)
        {
            UInt32 result = UInt32.Parse(reverseBytes ? DataHelper.ReverseBytes(data.Substring(offset, 8)) : data.Substring(offset, 8), System.Globalization.NumberStyles.HexNumber);
           
            offset += 8;
            
            return result;
        }

        public static Int32 ParseInt32(string data, ref int offset, bool reverseBytes)
        {
            // With HexNumber the digits are read as two's complement, so "FFFFFFFF" gives -1.
            Int32 result = Int32.Parse(reverseBytes ? DataHelper.ReverseBytes(data.Substring(offset, 8)) : data.Substring(offset, 8), System.Globalization.NumberStyles.HexNumber);
            
            offset += 8;

            return result;
        }

        /// <summary>
        /// Unlike the other multi-byte parsers, this one reverses by default, so "3412" parses as
        /// 0x1234 = 4660.
        /// </summary>
        public static UInt16 ParseUInt16(string data, ref int offset, bool reverseBytes = true)
        {
            UInt16 result = UInt16.Parse(reverseBytes ? DataHelper.ReverseBytes(data.Substring(offset, 4)) : data.Substring(offset, 4), System.Globalization.NumberStyles.HexNumber);
            
            offset += 4;

            return result;
        }

        public static Int16 ParseInt16(string data, ref int offset, bool reverseBytes)
        {
            Int16 result = Int16.Parse(reverseBytes ? DataHelper.ReverseBytes(data.Substring(offset, 4)) : data.Substring(offset, 4), System.Globalization.NumberStyles.HexNumber);
            
            offset += 4;

            return result;
        }

        public static byte ParseByte(string data, ref int offset)
        {
            byte result = byte.Parse(data.Substring(offset, 2), System.Globalization.NumberStyles.HexNumber);

            offset += 2;

            return result;
        }

        public static string ParsePIN(string data, ref int offset)
        {
            // Reads six characters. All zeros means no PIN, and trailing F characters are padding,
            // so "1234FF" yields "1234".
            string result = data.Substring(offset, 6) == "000000" ? "" : data.Substring(offset, 6);

            offset += 6;

            return result.TrimEnd('F');
        }

        public static UInt64 ParseSerialNumber(string data, ref int offset, bool reverseBytes)
        {
            // Twelve hex digits form a 48-bit value, which always fits in UInt64.
            UInt64 result = UInt64.Parse(reverseBytes ? DataHelper.ReverseBytes(data.Substring(offset, 12)) : data.Substring(offset, 12), System.Globalization.NumberStyles.HexNumber);

            offset += 12;

            return result;
        }
    }
}
