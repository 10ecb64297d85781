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
    public class GetDynamicCompConfigResult : Response
    {

        private DynamicCards[] dynamicCardsField;

        [XmlElement("dynamicCards", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public DynamicCards[] dynamicCards
        {
            get {
                return this.dynamicCardsField;
            }
            set {
                this.dynamicCardsField = value;
            }
        }
    }
}
