#pragma warning disable 1591

namespace ObdaTra.MemberLink_v14_5 {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://memberlink.ws.selvelix.com/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GetCheckDetailRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(OptOutRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GetNewCardBatchIDRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GetCardBalanceRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(UnCombineAccountRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(eMailExistsRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PhoneNumberExistsRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DeactivateNewCardRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AssignForgottenCardRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GetSVHistoryRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CombineAccountGetParentRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ValidateEmailByPassCodeRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GetDeferRewardsSettingRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GetBonusPlanStandingsRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GetCardStatusRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ActivateNewCardRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CreateNewCardRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GetNewCardListRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SetDeferRewardsSettingRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GetCardNumberByEmailRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GetDynamicCompConfigRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GetClaimCountRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(OptInRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PhoneNumberExistsAllRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CombineAccountCountRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GetDynamicCompBalanceRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(UpdateMemberProfileRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AdjustCreditRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GetCreateNewCardStatusRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GetCardNumberByPhoneRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CombineAccountRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ChangeCardNumberRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GetBonusPlanHistoryRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProcessDynamicCompDepositRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(EMailExistsAllRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ValidatePassCodeRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CombineAccountGetChildrenRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GetMemberProfileRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AddMemberProfileRequest))]
    public abstract class Request {
        
        private string companyIDField;
        
        private string passwordField;
        
        private System.DateTime requestTimeField;
        
        private string userIDField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string companyID {
            get {
                return this.companyIDField;
            }
            set {
                this.companyIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string password {
            get {
                return this.passwordField;
            }
            set {
                this.passwordField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.DateTime requestTime {
            get {
                return this.requestTimeField;
            }
            set {
                this.requestTimeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string userID {
            get {
                return this.userIDField;
            }
            set {
                this.userIDField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://memberlink.ws.selvelix.com/")]
    public class GetCheckDetailRequest : Request {
        
        private int checkNumberField;
        
        private string claimIDField;

        private string dateOfBusinessField;
        
        private int storeIDField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int checkNumber {
            get {
                return this.checkNumberField;
            }
            set {
                this.checkNumberField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string claimID {
            get {
                return this.claimIDField;
            }
            set {
                this.claimIDField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string dateOfBusiness {
            get {
                return this.dateOfBusinessField;
            }
            set {
                this.dateOfBusinessField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int storeID {
            get {
                return this.storeIDField;
            }
            set {
                this.storeIDField = value;
            }
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://memberlink.ws.selvelix.com/")]
    public class CheckNetworkResult {
        
        private int executionStatusField;
        
        private string executionStatusDescriptionField;
        
        private System.DateTime responseTimeField;
        
        private bool responseTimeFieldSpecified;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int executionStatus {
            get {
                return this.executionStatusField;
            }
            set {
                this.executionStatusField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string executionStatusDescription {
            get {
                return this.executionStatusDescriptionField;
            }
            set {
                this.executionStatusDescriptionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.DateTime responseTime {
            get {
                return this.responseTimeField;
            }
            set {
                this.responseTimeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool responseTimeSpecified {
            get {
                return this.responseTimeFieldSpecified;
            }
            set {
                this.responseTimeFieldSpecified = value;
            }
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://memberlink.ws.selvelix.com/")]
    public class CheckNetworkRequest {
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://memberlink.ws.selvelix.com/")]
    public class SVTransactionHistory {
        
        private string cardNumberField;
        
        private int checkIDField;
        
        private System.DateTime dateOfBusinessField;
        
        private bool dateOfBusinessFieldSpecified;
        
        private int storeIDField;
        
        private string storeNameField;
        
        private decimal transAmountField;
        
        private bool transAmountFieldSpecified;
        
        private decimal transBalanceField;
        
        private bool transBalanceFieldSpecified;
        
        private int transTypeIDField;

        private string transTypeNameField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string cardNumber {
            get {
                return this.cardNumberField;
            }
            set {
                this.cardNumberField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int checkID {
            get {
                return this.checkIDField;
            }
            set {
                this.checkIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.DateTime dateOfBusiness {
            get {
                return this.dateOfBusinessField;
            }
            set {
                this.dateOfBusinessField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool dateOfBusinessSpecified {
            get {
                return this.dateOfBusinessFieldSpecified;
            }
            set {
                this.dateOfBusinessFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int storeID {
            get {
                return this.storeIDField;
            }
            set {
                this.storeIDField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string storeName {
            get {
                return this.storeNameField;
            }
            set {
                this.storeNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal transAmount {
            get {
                return this.transAmountField;
            }
            set {
                this.transAmountField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool transAmountSpecified {
            get {
                return this.transAmountFieldSpecified;
            }
            set {
                this.transAmountFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal transBalance {
            get {
                return this.transBalanceField;
            }
            set {
                this.transBalanceField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool transBalanceSpecified {
            get {
                return this.transBalanceFieldSpecified;
            }
            set {
                this.transBalanceFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int transTypeID {
            get {
                return this.transTypeIDField;
            }
            set {
                this.transTypeIDField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string transTypeName {
            get {
                return this.transTypeNameField;
            }
            set {
                this.transTypeNameField = value;
            }
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://memberlink.ws.selvelix.com/")]
    public class dynamicReason {
        
        private int activationIdField;
        
        private string activationReasonField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int activationId {
            get {
                return this.activationIdField;
            }
            set {
                this.activationIdField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string activationReason {
            get {
                return this.activationReasonField;
            }
            set {
                this.activationReasonField = value;
            }
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://memberlink.ws.selvelix.com/")]
    public class DynamicCards {
        
        private string cardSeriesField;
        
        private dynamicReason[] compReasonsField;
        
        private decimal maxBalanceField;
        
        private bool maxBalanceFieldSpecified;
        
        private decimal maxPerTransactionField;
        
        private bool maxPerTransactionFieldSpecified;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string cardSeries {
            get {
                return this.cardSeriesField;
            }
            set {
                this.cardSeriesField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("compReasons", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public dynamicReason[] compReasons {
            get {
                return this.compReasonsField;
            }
            set {
                this.compReasonsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal maxBalance {
            get {
                return this.maxBalanceField;
            }
            set {
                this.maxBalanceField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool maxBalanceSpecified {
            get {
                return this.maxBalanceFieldSpecified;
            }
            set {
                this.maxBalanceFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal maxPerTransaction {
            get {
                return this.maxPerTransactionField;
            }
            set {
                this.maxPerTransactionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool maxPerTransactionSpecified {
            get {
                return this.maxPerTransactionFieldSpecified;
            }
            set {
                this.maxPerTransactionFieldSpecified = value;
            }
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://memberlink.ws.selvelix.com/")]
    public class QueuedReward {
        
        private int rewardProgramIDField;
        
        private bool rewardProgramIDFieldSpecified;
        
        private int tierIDField;
        
        private bool tierIDFieldSpecified;
        
        private string tierNameField;
        
        private System.DateTime expirationDateField;
        
        private bool expirationDateFieldSpecified;
        
        private System.DateTime issuedDateField;

        private bool issuedDateFieldSpecified;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int rewardProgramID {
            get {
                return this.rewardProgramIDField;
            }
            set {
                this.rewardProgramIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool rewardProgramIDSpecified {
            get {
                return this.rewardProgramIDFieldSpecified;
            }
            set {
                this.rewardProgramIDFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int tierID {
            get {
                return this.tierIDField;
            }
            set {
                this.tierIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool tierIDSpecified {
            get {
                return this.tierIDFieldSpecified;
            }
            set {
                this.tierIDFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string tierName {
            get {
                return this.tierNameField;
            }
            set {
                this.tierNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.DateTime expirationDate {
            get {
                return this.expirationDateField;
            }
            set {
                this.expirationDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool expirationDateSpecified {
            get {
                return this.expirationDateFieldSpecified;
            }
            set {
                this.expirationDateFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.DateTime issuedDate {
            get {
                return this.issuedDateField;
            }
            set {
                this.issuedDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool issuedDateSpecified {
            get {
                return this.issuedDateFieldSpecified;
            }
            set {
                this.issuedDateFieldSpecified = value;
            }
        }
    }
}

#pragma warning restore 1591
