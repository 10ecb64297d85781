namespace ObdaTra.MemberLink_v14_5
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    [GeneratedCode("wsdl", "2.0.50727.42"), DesignerCategory("code"), DebuggerStepThrough, Serializable, XmlType(Namespace="http://memberlink.ws.selvelix.com/")]
    public class GetSVHistoryResult : Response
    {

        private decimal cardCurrentBalanceField;

        private bool cardCurrentBalanceFieldSpecified;

        private string cardNumberField;

        private System.DateTime expirationDateField;

        private bool expirationDateFieldSpecified;

        private SVTransactionHistory[] historyField;

        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal cardCurrentBalance
        {
            get {
                return this.cardCurrentBalanceField;
            }
            set {
                this.cardCurrentBalanceField = value;
            }
        }

        [XmlIgnore]
        public bool cardCurrentBalanceSpecified
        {
            get {
                return this.cardCurrentBalanceFieldSpecified;
            }
            set {
                this.cardCurrentBalanceFieldSpecified = value;
            }
        }

        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string cardNumber
        {
            get {
                return this.cardNumberField;
            }
            set {
                this.cardNumberField = value;
            }
        }

        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.DateTime expirationDate
        {
            get {
                return this.expirationDateField;
            }
            set {
                this.expirationDateField = value;
            }
        }

        [XmlIgnore]
        public bool expirationDateSpecified
        {
            get {
                return this.expirationDateFieldSpecified;
            }
            set {
                this.expirationDateFieldSpecified = value;
            }
        }

        [XmlElement("history", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public SVTransactionHistory[] history
        {
            get {
                return this.historyField;
            }
            set {
                this.historyField = value;
            }
        }
    }
}
