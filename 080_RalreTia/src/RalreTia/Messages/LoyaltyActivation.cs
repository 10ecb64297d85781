/*
 * Holds a loyalty activation, adding amount, balance, business date and transaction time to
 * MiscDetailMessage. ToRequestXml wraps the serialized object in Request. FromResponseXml removes
 * the Response tags and deserializes the remainder.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using TelteBex;

namespace RalreTia.Messages
{
    [ComVisible(false)]
    public class LoyaltyActivation : MiscDetailMessage
    {
        #region Properties

        public double Amount { get; set; }

        public double Balance { get; set; }


        [XmlElement(ElementName = "BusinessDate")]
        public string XmlBusinessDate
        {
            get
            {
                return GetBusinessDate();
            }
            set
            {
                BusinessDate = DateTime.Parse(value);
            }
        }

        /// <summary>
        /// As with BusinessDate, the transaction time is exposed as a string for XML; setting it
        /// parses with DateTime.Parse into TransactionDateTime.
        /// </summary>
        [XmlElement(ElementName = "TransactionDateTime")]
        public string XmlTransactionDateTime
        {
            get
            {
                return GetTansactionDateTime();
            }
            set
            {
                TransactionDateTime = DateTime.Parse(value);
            }
        }
        #endregion
        #region Constructor

        public LoyaltyActivation()
        {
            Amount = 0.0;
        }

        #endregion
        #region Class Methods
        public static string ToRequestXml(LoyaltyActivation laObj)
        {
            // Unlike FinalizeMessage.ToRequestXml, Serialize gets no second argument here.
            string laXmlOut = "<Request>" + XmlPersist.Serialize(laObj) + "</Request>";
            return laXmlOut;
        }

        public static LoyaltyActivation FromResponseXml(string xmlIn, ILogWriter debout)
        {
            // Replacing each tag with a space leaves only the inner element for XmlDeserialize.
            string xmlTemp = xmlIn.Replace("<Response>", " ");
            xmlTemp = xmlTemp.Replace("</Response>", " ");
            return XmlPersist.XmlDeserialize<LoyaltyActivation>(xmlTemp, debout);
        }
        #endregion
    }
}
