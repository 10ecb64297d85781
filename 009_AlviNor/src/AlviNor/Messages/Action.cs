/*
 * Holds the fields of one serialisable action message; a new instance defaults its type to
 * "PrintVoucher".
 */
using System;
using System.Xml.Serialization;
using System.Runtime.InteropServices;

namespace AlviNor.Messages
{
    [Serializable()]
    [ComVisible(false)]
    public class Action
    {
        public string ProductID { get; set; }
        public string VoucherText { get; set; }
        public string SequenceID { get; set; }
        /// <summary>
        /// XmlSerializer reads and writes this property as a Type element rather than TypeVal.
        /// </summary>
        [XmlElement("Type")]
        public string TypeVal { get; set; }
        public string ItemSequenceID { get; set; }
        public string DiscountAmount { get; set; }
        public string DiscountID { get; set; }

        public Action()
        {
            this.TypeVal = "PrintVoucher";
        }
    }
}
