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
    public class SetDeferRewardsSettingResult : Response
    {

        private string cardNumberField;

        private bool deferredRewardsOnField;

        private int rewardProgramIDField;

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
        public bool deferredRewardsOn
        {
            get {
                return this.deferredRewardsOnField;
            }
            set {
                this.deferredRewardsOnField = value;
            }
        }

        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int rewardProgramID
        {
            get {
                return this.rewardProgramIDField;
            }
            set {
                this.rewardProgramIDField = value;
            }
        }
    }
}
