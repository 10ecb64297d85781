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
    public class CombineAccountGetParentResult : Response
    {

        private string childCardNumberField;

        private string parentCardNumberField;

        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string childCardNumber
        {
            get {
                return this.childCardNumberField;
            }
            set {
                this.childCardNumberField = value;
            }
        }

        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string parentCardNumber
        {
            get {
                return this.parentCardNumberField;
            }
            set {
                this.parentCardNumberField = value;
            }
        }
    }
}
