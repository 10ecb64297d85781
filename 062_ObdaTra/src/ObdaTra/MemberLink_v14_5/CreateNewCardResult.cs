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
    public class CreateNewCardResult : Response
    {

        private bool activateCardField;

        private bool activateCardFieldSpecified;

        private string batchDescField;

        private int batchIDField;

        private bool batchIDFieldSpecified;

        private string[] cardNumberListField;

        private string cardSeriesField;

        private string[] failedCardNumberListField;

        private int failureCountField;

        private bool failureCountFieldSpecified;

        private int numberOfCardsField;

        private bool numberOfCardsFieldSpecified;

        private int numericSequenceTypeField;

        private bool numericSequenceTypeFieldSpecified;

        private string startingCardNumberField;

        private int successCountField;

        private bool successCountFieldSpecified;

        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool activateCard
        {
            get {
                return this.activateCardField;
            }
            set {
                this.activateCardField = value;
            }
        }

        [XmlIgnore]
        public bool activateCardSpecified
        {
            get {
                return this.activateCardFieldSpecified;
            }
            set {
                this.activateCardFieldSpecified = value;
            }
        }

        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string batchDesc
        {
            get {
                return this.batchDescField;
            }
            set {
                this.batchDescField = value;
            }
        }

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

        [XmlIgnore]
        public bool batchIDSpecified
        {
            get {
                return this.batchIDFieldSpecified;
            }
            set {
                this.batchIDFieldSpecified = value;
            }
        }

        [XmlArrayItem("c", Form=System.Xml.Schema.XmlSchemaForm.Unqualified), XmlArray(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string[] cardNumberList
        {
            get {
                return this.cardNumberListField;
            }
            set {
                this.cardNumberListField = value;
            }
        }

        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string cardSeries
        {
            get {
                return this.cardSeriesField;
            }
            set {
                this.cardSeriesField = value;
            }
        }

        [XmlArray(Form=System.Xml.Schema.XmlSchemaForm.Unqualified), XmlArrayItem("c", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string[] failedCardNumberList
        {
            get {
                return this.failedCardNumberListField;
            }
            set {
                this.failedCardNumberListField = value;
            }
        }

        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int failureCount
        {
            get {
                return this.failureCountField;
            }
            set {
                this.failureCountField = value;
            }
        }

        [XmlIgnore]
        public bool failureCountSpecified
        {
            get {
                return this.failureCountFieldSpecified;
            }
            set {
                this.failureCountFieldSpecified = value;
            }
        }

        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int numberOfCards
        {
            get {
                return this.numberOfCardsField;
            }
            set {
                this.numberOfCardsField = value;
            }
        }

        [XmlIgnore]
        public bool numberOfCardsSpecified
        {
            get {
                return this.numberOfCardsFieldSpecified;
            }
            set {
                this.numberOfCardsFieldSpecified = value;
            }
        }

        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int numericSequenceType
        {
            get {
                return this.numericSequenceTypeField;
            }
            set {
                this.numericSequenceTypeField = value;
            }
        }

        [XmlIgnore]
        public bool numericSequenceTypeSpecified
        {
            get {
                return this.numericSequenceTypeFieldSpecified;
            }
            set {
                this.numericSequenceTypeFieldSpecified = value;
            }
        }

        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string startingCardNumber
        {
            get {
                return this.startingCardNumberField;
            }
            set {
                this.startingCardNumberField = value;
            }
        }

        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int successCount
        {
            get {
                return this.successCountField;
            }
            set {
                this.successCountField = value;
            }
        }

        [XmlIgnore]
        public bool successCountSpecified
        {
            get {
                return this.successCountFieldSpecified;
            }
            set {
                this.successCountFieldSpecified = value;
            }
        }
    }
}
