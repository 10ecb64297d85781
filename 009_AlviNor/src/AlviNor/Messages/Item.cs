/*
 * Models one line item of a loyalty message and can turn itself into an <Item> XML fragment by
 * hand. The constructor defaults Class to "C". ToXml stamps each item with the current local time
 * when it is called, not a stored value.
 */
using System;
using System.Xml.Serialization;

namespace AlviNor.Messages
{
    [Serializable]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class Item
    {
        /// <summary>
        /// Not written by XmlSerializer, and ToXml leaves it out as well.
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

        /// <summary>
        /// Local time as 14 digits on a 24-hour clock, with no separators.
        /// </summary>
        public static string GetDateTimeFormatted()
        {
            return System.DateTime.Now.ToString("yyyyMMddHHmmss");
        }

        /// <summary>
        /// Same layout cut to the 8-digit date, taken at midnight of the current local day.
        /// </summary>
        public string GetDateTimeTodayFormatted()
        {
            return System.DateTime.Today.ToString("yyyyMMdd");
        }

        public Item()
        {
            Class = "C";
        }

        /// <summary>
        /// Builds the item XML by hand instead of with XmlSerializer. Text field values are escaped,
        /// and CatergoryName is never written.
        /// </summary>
        public string ToXml()
        {
            string parentSequenceId = "";
            // Zero stands for "no parent", so the element is written empty as
            // <ParentSequenceID></ParentSequenceID> rather than as 0.
            if (ParentSequenceID != 0)
            {
                parentSequenceId = System.Convert.ToString(ParentSequenceID);
            }

            System.Text.StringBuilder atgLoyalty = new System.Text.StringBuilder();
            // The numeric fields use InvariantCulture, so a Price of 3.5 is always written as
            // "3.5" and never as "3,5". SecurityElement.Escape returns null for null input and
            // Append(null) adds nothing, so a null text field gives an empty element.
            atgLoyalty = atgLoyalty
                .Append("<Item>")
                    .Append("<SequenceID>").Append(System.Convert.ToString(this.SequenceID)).Append("</SequenceID>")
                    .Append("<ProductID>" + System.Convert.ToString(ProductID) + "</ProductID>")
                    .Append("<DateTime>" + GetDateTimeFormatted() + "</DateTime>")
                    .Append("<DayPartID>" + System.Security.SecurityElement.Escape(this.DayPartID) + "</DayPartID>")
                    .Append("<SubCatergoryName>" + System.Security.SecurityElement.Escape(this.SubCatergoryName) + "</SubCatergoryName>")
                    .Append("<Class>").Append(System.Security.SecurityElement.Escape(this.Class)).Append("</Class>")
                    .Append("<Description>").Append(System.Security.SecurityElement.Escape(this.Description)).Append("</Description>")
                    .Append("<ParentSequenceID>").Append(parentSequenceId).Append("</ParentSequenceID>")
                    .Append("<Price>").Append(System.Convert.ToString(this.Price, System.Globalization.CultureInfo.InvariantCulture)).Append("</Price>")
                    .Append("<DiscountedPrice>").Append(System.Convert.ToString(this.DiscountedPrice, System.Globalization.CultureInfo.InvariantCulture)).Append("</DiscountedPrice>")
                    .Append("<DiscountType>").Append(System.Security.SecurityElement.Escape(this.DiscountType)).Append("</DiscountType>")
                .Append("</Item>");

            return atgLoyalty.ToString();
        }
    }
}
