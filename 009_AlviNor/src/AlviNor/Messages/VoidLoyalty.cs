/*
 * Adds OriginalTransactionID to the base message. ToRequestXml wraps the serialized object in
 * <Request>, and FromResponseXml blanks the <Response> tags before deserializing it back.
 */
namespace AlviNor.Messages
{
    public class VoidLoyalty : BaseMessage
    {
        public string OriginalTransactionID { get; set; }

        public static string ToRequestXml(VoidLoyalty voidLoyaltyObj)
        {
            return "<Request>" + TelteBex.XmlPersist.Serialize(voidLoyaltyObj, true) + "</Request>";
        }

        public static VoidLoyalty FromResponseXml(string xmlIn, TelteBex.ILogWriter debout)
        {
            string xml = xmlIn.Replace("<Response>", " ");
            xml = xml.Replace("</Response>", " ");

            return TelteBex.XmlPersist.XmlDeserialize<VoidLoyalty>(xml, debout);
        }
    }
}
