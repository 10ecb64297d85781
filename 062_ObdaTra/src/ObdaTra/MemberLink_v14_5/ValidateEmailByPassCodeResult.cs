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
    public class ValidateEmailByPassCodeResult : Response
    {

        private string[] cardNumberField;

        [XmlElement("cardNumber", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string[] cardNumber
        {
            get {
                return this.cardNumberField;
            }
            set {
                this.cardNumberField = value;
            }
        }
    }
}
