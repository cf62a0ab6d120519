/*
 * Conversion helpers: seconds since the Unix epoch to and from DateTime, hex strings to byte
 * arrays, and reversal of the byte-pair order in a hex string, which DataParser uses for values
 * sent low byte first.
 */
using System;
using System.Linq;
using System.Text;

namespace garbenia.device.sdk
{
    static class DataHelper
    {
        public static DateTime UINTToDateTime(uint datevalue)
        {
            return new DateTime(1970, 1, 1).AddSeconds(Convert.ToDouble(datevalue));
        }

        public static uint DateTimeToUINT(DateTime date)
        {
            // Convert.ToUInt32 rounds fractional seconds and throws OverflowException for dates
            // before the epoch or beyond the uint range.
            return Convert.ToUInt32(date.Subtract(new DateTime(1970, 1, 1)).TotalSeconds);
        }

        /// <summary>
        /// Each two characters become one byte, so "0AFF" gives { 0x0A, 0xFF }; a non-hex character
        /// makes byte.Parse throw.
        /// </summary>
        public static byte[] ConvertHexToByte(string s)
        {
          if (s.Length % 2 != 0)
            throw new Exception("Key must have an even number of characters");

          byte[] abyte = new byte[s.Length / 2];
          int i = 0;

          while (s.Length > 0)
          {
            byte bx = byte.Parse(s.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
            abyte[i++] = bx;
            s = s.Substring(2);
          }

          return abyte;
        }

        public static string ReverseBytes(string buffer)
        {
            StringBuilder result = new StringBuilder();

            if (buffer == null) 
            {
                return String.Empty;
            }

            // A single byte needs no reversal. This check runs before the odd-length check, and an
            // empty string falls through to the loop and comes back empty.
            if (buffer.Length == 2) 
            {
                return buffer;
            }

            if (buffer.Length % 2 != 0)
            {
                throw new System.ArgumentException("Buffer must be an even number of characters in length.", "buffer");
            }

            // Copies pairs starting from the end, so "A1B2C3D4" becomes "D4C3B2A1".
            for (int i = buffer.Length - 2; i >= 0; i -= 2)
            {
                result.Append(buffer.Substring(i, 2));
            }

            return result.ToString();
        }

    }
}
