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
    public class ActivateNewCardResult : Response
    {

        private int batchIDField;

        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int batchID
        {
            get {
                return this.batchIDField;
            }
            set {
                this.batchIDField = value;
            }
        }
    }
}
