/*
 * Describes one sold item for loyalty messages. ToXml renders it by hand as an Item XML fragment,
 * building each element through a StringBuilder instead of an XML serializer.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using System.Text;

namespace RalreTia.Messages
{
    [Serializable]
    [ComVisible(false)]
    public class LoyaltyItem
    {
        /// <summary>
        /// Unique identifier associated with this element
        /// </summary>
        [XmlIgnore]
        public int EntryId { get; set; }
        public int SequenceID { get; set; }
        public int ProductID { get; set; }
        public string DayPartID { get; set; }
        public string CatergoryName { get; set; }
        public string SubCatergoryName { get; set; }
        public string Class { get; set; }
        public string Description { get; set; }
        public int ParentSequenceID { get; set; }
        public double Price { get; set; }
        public double DiscountedPrice { get; set; }
        public string DiscountType { get; set; }

        #region Constructor
        public LoyaltyItem()
        {
            // New items default to class "C" until the caller sets another value.
            Class = "C"; 
        }
        /// <summary>
        /// Gives the current local time as fourteen digits, from year to seconds. ToXml calls it,
        /// so each item's DateTime element shows when the XML was built, not when the item was
        /// created.
        /// </summary>
        public static string GetDateTimeFormatted()
        {
            string sBizDate = DateTime.Now.ToString("yyyyMMddHHmmss");
            return sBizDate;
        }

        public string GetDateTimeTodayFormatted()
        {
            string sBizDate = DateTime.Today.ToString("yyyyMMdd");
            return sBizDate;
        }
        #endregion
        #region Utility Methods
        public string ToXml()
        {
            string parentSeq;

            parentSeq = "";
            // A ParentSequenceID of zero yields an empty ParentSequenceID element; any other value
            // is written as its number, for example 3 gives "3".
            if (ParentSequenceID != 0)
            {
                parentSeq = Convert.ToString(ParentSequenceID);
            }
            StringBuilder sbXml = new StringBuilder();
            // Numbers go through Convert.ToString, which uses the current culture, so a Price of
            // 2.5 may appear as 2,5 on some systems. String fields are appended as they are.
            sbXml = sbXml.Append("<Item>")
                .Append("<SequenceID>").Append(Convert.ToString(SequenceID)).Append("</SequenceID>")
                .Append("<ProductID>" + Convert.ToString(ProductID) + "</ProductID>")
                .Append("<DateTime>" + GetDateTimeFormatted() + "</DateTime>")
                .Append("<DayPartID>" + DayPartID + "</DayPartID>")
                .Append("<SubCatergoryName>" + SubCatergoryName + "</SubCatergoryName>")
                .Append("<Class>").Append(Class).Append("</Class>")
                .Append("<Description>").Append(Description).Append("</Description>")
                .Append("<ParentSequenceID>").Append(parentSeq).Append("</ParentSequenceID>")
                .Append("<Price>").Append(Convert.ToString(Price)).Append("</Price>")
                .Append("<DiscountedPrice>").Append(Convert.ToString(DiscountedPrice)).Append("</DiscountedPrice>")
                .Append("<DiscountType>").Append(DiscountType).Append("</DiscountType>")
                .Append("</Item>");
            return sbXml.ToString();
        }
        #endregion
    }
}
