/*
 * Point record whose payload is a fixed list of 24 UInt16 publisher entries, written after the
 * base point fields. The default constructor fills in the flags, record length and point type for
 * a publishers list, while the message constructor leaves them to the base class.
 */
using System;
using System.Text;


namespace garbenia.device.sdk
{
    public class PublisherListRecord : PointRecord
    {
        #region Constructors

        const UInt16 RECORD_LENGTH =66;
        const PointFlagMasks IPOINT_FLAG_PUBLISHER = PointFlagMasks.IPOINT_FLAG_POINT_ENABLED |
                                            PointFlagMasks.IPOINT_FLAG_INITIAL_TICK_EN;

        public PublisherListRecord() : base()
        {
            Flags = IPOINT_FLAG_PUBLISHER;
            RecordLength = RECORD_LENGTH;
            PointType = PointType.PublishersList;
        }

        public PublisherListRecord(Message source) : base(source)
        {}

        #endregion

        /// <summary>
        /// The array reference cannot be replaced, but its entries can; both loops use its Length,
        /// so parsing and formatting always handle exactly 24 entries.
        /// </summary>
        public readonly UInt16[] Publishers=new UInt16[24];

        #region Message Overrides

        protected override Int32 ParseData(String unparsedData)
		{
			Int32 currentOffSet = base.ParseData(unparsedData);
            for (int i = 0; i < Publishers.Length; i++)
            {
                Publishers[i] = DataParser.ParseUInt16(unparsedData, ref currentOffSet, true);
            }
            return currentOffSet;
		}

		protected override String FormatData()
		{
			StringBuilder message = new StringBuilder(200);
			message.Append(base.FormatData());
            for (int i = 0; i < Publishers.Length; i++)
            {
                message.Append(DataFormatter.FormatUInt16(Publishers[i], true));
            }
			return message.ToString();
		}
		#endregion

    }
}
