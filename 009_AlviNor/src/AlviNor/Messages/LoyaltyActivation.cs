/*
 * Loyalty activation message exchanged as XML. The business date and transaction time are exposed
 * as strings for XmlSerializer and converted through the base class helpers. Amount starts at 0.
 */
namespace AlviNor.Messages
{
    public class LoyaltyActivation : MiscDetailMessage
    {
        public LoyaltyActivation()
        {
            Amount = 0;
        }

        public double Amount { get; set; }
        public double Balance { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "BusinessDate")]
        public string XmlBusinessDate
        {
            get { return GetBusinessDate(); }
            set { BusinessDate = ParseWireDate(value, "yyyyMMdd"); }
        }

        [System.Xml.Serialization.XmlElement(ElementName = "TransactionDateTime")]
        public string XmlTransactionDateTime
        {
            get { return GetTansactionDateTime(); }
            set { TransactionDateTime = ParseWireDate(value, "yyyyMMddHHmmss"); }
        }

        /// <summary>
        /// The serialized object sits inside a &lt;Request&gt; wrapper.
        /// </summary>
        public static string ToRequestXml(LoyaltyActivation laObj)
        {
            string xml = "<Request>" 
                + TelteBex.XmlPersist.Serialize(laObj, true) 
                + "</Request>";
            return xml;
        }

        /// <summary>
        /// Replaces the &lt;Response&gt; tags with spaces so the inner element becomes the document
        /// root that XmlDeserialize expects.
        /// </summary>
        public static LoyaltyActivation FromResponseXml(string xmlIn, TelteBex.ILogWriter debout)
        {
            string xml = xmlIn.Replace("<Response>", " ");
            xml = xml.Replace("</Response>", " ");

            return TelteBex.XmlPersist.XmlDeserialize<LoyaltyActivation>(xml, debout);
        }
    }
}
