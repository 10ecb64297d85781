using System;
using System.Xml;
using System.Xml.Serialization;
using TelteBex;

namespace AlviNor.Messages
{
    /// <summary>
    /// Message class to implement the Assign message
    /// </summary>
    [XmlRoot("Assign")]
    public class AssignMessage : MiscDetailMessage
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public AssignMessage()
        {
            AccountInGoodStanding = false;
            AccountStatus = "";
            MemberName = "";
        }

        [XmlIgnore]
        public bool AccountInGoodStanding { get; set; }
        
        public string AccountStatus { get; set; }
        public string MemberName { get; set; }

        [XmlElement(ElementName = "AccountInGoodStanding")]
        public string AccountInGoodStandingXml
        {
            // The value is written in lowercase, just as ApprovalStatusXml writes ApprovalStatus.
            get { return XmlConvert.ToString(AccountInGoodStanding); }
            set 
            {
                bool tmp;
                if (!System.Boolean.TryParse(value, out tmp))
                {
                    // Some legacy members responded with a capitalized value - for example "<ApprovalStatus>True</ApprovalStatus>"
                    // which could not be serialized with the above expression
                    // Let's retry after we have tried to convert it the conventional way
                    tmp = System.Xml.XmlConvert.ToBoolean(value);
                }
                AccountInGoodStanding = tmp; 
            }
        }

        /// <summary>
        /// Returns true if the request was approved
        /// </summary>
        /// <returns></returns>
        public bool IsApproved()
        {
            // Approval needs three things: ApprovalStatus true, the account in good standing, and
            // an AccountStatus other than exactly "Invalid". The comparison is case-sensitive.
            return ((ApprovalStatus && AccountInGoodStanding) 
                && (AccountStatus != "Invalid"));
        }

        /// <summary>
        /// Convert the object to Xml string format
        /// </summary>
        /// <param name="assignObj"></param>
        /// <returns></returns>
        public static string ToRequestXml(AssignMessage assignObj)
        {
            string retval = "<Request>" + XmlPersist.Serialize(assignObj, true) + "</Request>";

            return retval;
        }

        /// <summary>
        /// Converts a Xml response string to the Response object
        /// </summary>
        /// <param name="xmlIn"></param>
        /// <returns></returns>
        public static AssignMessage FromResponseXml(string xmlIn, TelteBex.ILogWriter debout)
        {
            string xmlStr = xmlIn.Replace("<Response>", " ");
            xmlStr = xmlStr.Replace("</Response>", " ");

            AssignMessage retval = XmlPersist.XmlDeserialize<AssignMessage>(xmlStr, debout);

            return retval;
        }
    }
}
