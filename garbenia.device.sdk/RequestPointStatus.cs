/*
 * "GPS" request carrying a count byte and a fixed array of sixteen 16-bit point numbers. It
 * expects an OK response and rejects any other reply.
 */
using System;
using System.Text;

namespace garbenia.device.sdk
{
    public class RequestPointStatus : RequestMessage
    {
        private const string COMMAND = "GPS";
        public readonly ushort[] Points = new ushort[16];

        public static string CommandWord
        {
            get { return RequestPointStatus.COMMAND; }
        }

        public static string ResponseWord
        {
            get { return OKResponse.CommandWord; }
        }

        public override string Command
        {
            get
            {
                return RequestPointStatus.CommandWord;
            }
        }

        public override string ExpectedResponse
        {
            get
            {
                return RequestPointStatus.ResponseWord;
            }
        }

        public override Message CreateResponseType(Message source)
        {
            // Any reply word other than the OK word raises ArgumentException naming both words, so
            // the caller never receives a response object of the wrong type.
            if (source.Command != ResponseWord)
                throw new ArgumentException(string.Format("Command GPS received unexpected response {0}, expected {1}",
                    source.Command, ResponseWord), "source");

            return new OKResponse(source);
        }

        public byte Count { get; set; }

        protected override string FormatData()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(DataFormatter.FormatByte(Count));

            // Always writes all sixteen slots whatever Count holds, so unused slots go out with
            // their current values, which are zero unless set.
            for (int i = 0; i < Points.Length; i++)
            {
                sb.Append(DataFormatter.FormatUInt16(Points[i], false));
            }

            return sb.ToString();
        }

        protected override int ParseData(string unparsedString)
        {
            int index = 0;
            this.Count = DataParser.ParseByte(unparsedString, ref index);
            // Reads only as many entries as Count says, capped at sixteen; slots past that keep
            // their earlier values.
            for (int i = 0; i < this.Count && i < Points.Length; i++)
            {
                Points[i] = DataParser.ParseUInt16(unparsedString, ref index, false);
            }
            return index;
        }
    }
}
