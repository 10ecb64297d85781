namespace ObdaTra.MemberLink_v14_5 {
    using System;
    using System.Xml.Serialization;
    using System.Web.Services;
    using System.ComponentModel;
    using Microsoft.Web.Services3;
    using System.Diagnostics;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://memberlink.ws.alohatechnologies.com/")]
    public class assignment {
        
        private System.DateTime assignmentDateField;
        
        private bool assignmentDateFieldSpecified;
        
        private int assignmentIDField;
        
        private int checkIdField;
        
        private checkItem[] checkItemField;

        private float checkTotalField;
        
        private float nonEligiblePurchaseTotalField;
        
        private float paymentField;
        
        private bool paymentFieldSpecified;
        
        private rewardProgramDetail[] rewardProgramDetailField;
        
        private int storeIdField;
        
        private string storeNameField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.DateTime assignmentDate {
            get {
                return this.assignmentDateField;
            }
            set {
                this.assignmentDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool assignmentDateSpecified {
            get {
                return this.assignmentDateFieldSpecified;
            }
            set {
                this.assignmentDateFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int assignmentID {
            get {
                return this.assignmentIDField;
            }
            set {
                this.assignmentIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int checkId {
            get {
                return this.checkIdField;
            }
            set {
                this.checkIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("checkItem", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public checkItem[] checkItem {
            get {
                return this.checkItemField;
            }
            set {
                this.checkItemField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float checkTotal {
            get {
                return this.checkTotalField;
            }
            set {
                this.checkTotalField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float nonEligiblePurchaseTotal {
            get {
                return this.nonEligiblePurchaseTotalField;
            }
            set {
                this.nonEligiblePurchaseTotalField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float payment {
            get {
                return this.paymentField;
            }
            set {
                this.paymentField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool paymentSpecified {
            get {
                return this.paymentFieldSpecified;
            }
            set {
                this.paymentFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("rewardProgramDetail", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public rewardProgramDetail[] rewardProgramDetail {
            get {
                return this.rewardProgramDetailField;
            }
            set {
                this.rewardProgramDetailField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int storeId {
            get {
                return this.storeIdField;
            }
            set {
                this.storeIdField = value;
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
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://memberlink.ws.alohatechnologies.com/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(checkItemDetail))]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class checkItem {
        
        private float basePriceField;
        
        private float discountPriceField;
        
        private int idField;
        
        private string longNameField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float basePrice {
            get {
                return this.basePriceField;
            }
            set {
                this.basePriceField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float discountPrice {
            get {
                return this.discountPriceField;
            }
            set {
                this.discountPriceField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string longName {
            get {
                return this.longNameField;
            }
            set {
                this.longNameField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://memberlink.ws.alohatechnologies.com/")]
    public class checkItemDetail : checkItem {
        
        private bool combineOnCheckField;
        
        private bool combineOnCheckFieldSpecified;
        
        private int parentItemIDField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool combineOnCheck {
            get {
                return this.combineOnCheckField;
            }
            set {
                this.combineOnCheckField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool combineOnCheckSpecified {
            get {
                return this.combineOnCheckFieldSpecified;
            }
            set {
                this.combineOnCheckFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int parentItemID {
            get {
                return this.parentItemIDField;
            }
            set {
                this.parentItemIDField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://memberlink.ws.alohatechnologies.com/")]
    public class checkDetails {
        
        private float checkTotalField;
        
        private checkItemDetail[] checkitemsField;
        
        private float nonEligiblePurchaseTotalField;
        
        private float paymentField;
        
        private bool paymentFieldSpecified;
        
        private float postLoyaltyCheckTotalField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float checkTotal {
            get {
                return this.checkTotalField;
            }
            set {
                this.checkTotalField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("checkitems", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public checkItemDetail[] checkitems {
            get {
                return this.checkitemsField;
            }
            set {
                this.checkitemsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float nonEligiblePurchaseTotal {
            get {
                return this.nonEligiblePurchaseTotalField;
            }
            set {
                this.nonEligiblePurchaseTotalField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float payment {
            get {
                return this.paymentField;
            }
            set {
                this.paymentField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool paymentSpecified {
            get {
                return this.paymentFieldSpecified;
            }
            set {
                this.paymentFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float postLoyaltyCheckTotal {
            get {
                return this.postLoyaltyCheckTotalField;
            }
            set {
                this.postLoyaltyCheckTotalField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://memberlink.ws.alohatechnologies.com/")]
    public class unassignedTransactionData {
        
        private int checkIDField;
        
        private string claimIdField;
        
        private System.DateTime dateOfBusinessField;
        
        private bool dateOfBusinessFieldSpecified;
        
        private string statusField;
        
        private int storeIDField;
        
        private string storeNameField;
        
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
        public string claimId {
            get {
                return this.claimIdField;
            }
            set {
                this.claimIdField = value;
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
        public string status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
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
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://memberlink.ws.alohatechnologies.com/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CombineAccountGetParentResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AdjustCreditResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GetCardNumberByEmailResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProcessDynamicCompDepositResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GetClaimCountResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SetDeferRewardsSettingResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ValidateEmailByPassCodeResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GetDynamicCompConfigResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CombineAccountGetChildrenResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PhoneNumberExistsAllResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GetDynamicCompBalanceResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CombineAccountCountResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ActivateNewCardResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CreateNewCardResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GetNewCardListResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(OptOutResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GetCardBalanceResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GetMemberProfileResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GetCheckDetailResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GetBonusPlanStandingsResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CombineAccountResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(UpdateMemberProfileResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(UnCombineAccountResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DeactivateNewCardResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GetSVHistoryResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AddMemberProfileResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(EMailExistsAllResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(EMailExistsResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PhoneNumberExistsResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AssignForgottenCardResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ChangeCardNumberResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(OptInResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GetBonusPlanHistoryResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ValidatePassCodeResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GetCardNumberByPhoneResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GetCreateNewCardStatusResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GetDeferRewardsSettingResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GetCardStatusResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GetNewCardBatchIDResult))]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Response {
        
        private string companyIDField;
        
        private int executionStatusField;
        
        private string executionStatusDescriptionField;
        
        private System.DateTime responseTimeField;
        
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
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://memberlink.ws.alohatechnologies.com/")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GetDeferRewardsSettingResult : Response {
        
        private string cardNumberField;
        
        private bool deferredRewardsOnField;
        
        private int rewardProgramIDField;
        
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
        public bool deferredRewardsOn {
            get {
                return this.deferredRewardsOnField;
            }
            set {
                this.deferredRewardsOnField = value;
            }
        }
        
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
    }
}
