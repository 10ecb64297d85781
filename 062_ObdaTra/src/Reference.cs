using System;
using ObdaTra.MemberLink_v14_5;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

[GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
[DebuggerStepThroughAttribute()]
[DesignerCategoryAttribute("code")]
[XmlTypeAttribute(Namespace = "http://memberlink.ws.alohatechnologies.com/")]
[Serializable()]
public class availableSmartReward {
    
    private System.DateTime createDateField;

    private bool createDateFieldSpecified;

    private System.DateTime eligibleDateField;

    private bool eligibleDateFieldSpecified;

    private int rewardProgramIdField;

    private int tierIdField;

    private string tierNameField;

    [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public System.DateTime createDate {
        get {
            return createDateField;
        }
        set {
            createDateField = value;
        }
    }
    
    [XmlIgnoreAttribute()]
    public bool createDateSpecified {
        get {
            return createDateFieldSpecified;
        }
        set {
            createDateFieldSpecified = value;
        }
    }
    
    [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public System.DateTime eligibleDate {
        get {
            return eligibleDateField;
        }
        set {
            eligibleDateField = value;
        }
    }
    
    [XmlIgnoreAttribute()]
    public bool eligibleDateSpecified {
        get {
            return eligibleDateFieldSpecified;
        }
        set {
            eligibleDateFieldSpecified = value;
        }
    }
    
    [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public int rewardProgramId {
        get {
            return rewardProgramIdField;
        }
        set {
            rewardProgramIdField = value;
        }
    }
    
    [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public int tierId {
        get {
            return tierIdField;
        }
        set {
            tierIdField = value;
        }
    }
    
    [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string tierName {
        get {
            return tierNameField;
        }
        set {
            tierNameField = value;
        }
    }
}

[GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
[DebuggerStepThroughAttribute()]
[DesignerCategoryAttribute("code")]
[XmlTypeAttribute(Namespace = "http://memberlink.ws.alohatechnologies.com/")]
[Serializable()]
public class BonusPlanStanding {
    
    private categoryItem[] availableItemField;

    private availableSmartReward[] availableSmartRewardField;

    private string bPCreditField;

    private string bPDescriptionField;

    private System.DateTime bPExpireDateField;

    private bool bPExpireDateFieldSpecified;

    private int bPIDField;

    private bool bPIDFieldSpecified;

    private int bPLifeTimeRewardCountField;

    private bool bPLifeTimeRewardCountFieldSpecified;

    private System.DateTime bPMemberExpireDateField;

    private bool bPMemberExpireDateFieldSpecified;

    private System.DateTime bPMeritEndDayField;

    private bool bPMeritEndDayFieldSpecified;

    private System.DateTime bPMeritStartDayField;

    private bool bPMeritStartDayFieldSpecified;

    private string bPNameField;

    private occasionType bPOccasionTypeField;

    private bool bPOccasionTypeFieldSpecified;

    private bool bPProfileQualificationField;

    private bool bPProfileQualificationFieldSpecified;

    private string bPRewardField;

    private System.DateTime bPRewardResetDateField;

    private bool bPRewardResetDateFieldSpecified;

    private string bPRewardThresholdField;

    private string bPStatusField;

    private string bPTypeField;

    private string nextBirthdayRewardField;

    private categoryItem[] purchasedItemField;

    private QueuedReward[] queuedRewardField;
    
    [XmlElementAttribute("availableItem", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
    public categoryItem[] availableItem {
        get {
            return availableItemField;
        }
        set {
            availableItemField = value;
        }
    }
    
    [XmlElementAttribute("availableSmartReward", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
    public availableSmartReward[] availableSmartReward {
        get {
            return availableSmartRewardField;
        }
        set {
            availableSmartRewardField = value;
        }
    }
    
    [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string BPCredit {
        get {
            return bPCreditField;
        }
        set {
            bPCreditField = value;
        }
    }
    
    [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string BPDescription {
        get {
            return bPDescriptionField;
        }
        set {
            bPDescriptionField = value;
        }
    }
    
    [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public System.DateTime BPExpireDate {
        get {
            return bPExpireDateField;
        }
        set {
            bPExpireDateField = value;
        }
    }
    
    [XmlIgnoreAttribute()]
    public bool BPExpireDateSpecified {
        get {
            return bPExpireDateFieldSpecified;
        }
        set {
            bPExpireDateFieldSpecified = value;
        }
    }
    
    [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public int BPID {
        get {
            return bPIDField;
        }
        set {
            bPIDField = value;
        }
    }
    
    [XmlIgnoreAttribute()]
    public bool BPIDSpecified {
        get {
            return bPIDFieldSpecified;
        }
        set {
            bPIDFieldSpecified = value;
        }
    }
    
    [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public int BPLifeTimeRewardCount {
        get {
            return bPLifeTimeRewardCountField;
        }
        set {
            bPLifeTimeRewardCountField = value;
        }
    }
    
    [XmlIgnoreAttribute()]
    public bool BPLifeTimeRewardCountSpecified {
        get {
            return bPLifeTimeRewardCountFieldSpecified;
        }
        set {
            bPLifeTimeRewardCountFieldSpecified = value;
        }
    }
    
    [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public System.DateTime BPMemberExpireDate {
        get {
            return bPMemberExpireDateField;
        }
        set {
            bPMemberExpireDateField = value;
        }
    }
    
    [XmlIgnoreAttribute()]
    public bool BPMemberExpireDateSpecified {
        get {
            return bPMemberExpireDateFieldSpecified;
        }
        set {
            bPMemberExpireDateFieldSpecified = value;
        }
    }
    
    [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public System.DateTime BPMeritEndDay {
        get {
            return bPMeritEndDayField;
        }
        set {
            bPMeritEndDayField = value;
        }
    }
    
    [XmlIgnoreAttribute()]
    public bool BPMeritEndDaySpecified {
        get {
            return bPMeritEndDayFieldSpecified;
        }
        set {
            bPMeritEndDayFieldSpecified = value;
        }
    }
    
    [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public System.DateTime BPMeritStartDay {
        get {
            return bPMeritStartDayField;
        }
        set {
            bPMeritStartDayField = value;
        }
    }
    
    [XmlIgnoreAttribute()]
    public bool BPMeritStartDaySpecified {
        get {
            return bPMeritStartDayFieldSpecified;
        }
        set {
            bPMeritStartDayFieldSpecified = value;
        }
    }
    
    [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string BPName {
        get {
            return bPNameField;
        }
        set {
            bPNameField = value;
        }
    }
    
    [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public occasionType BPOccasionType {
        get {
            return bPOccasionTypeField;
        }
        set {
            bPOccasionTypeField = value;
        }
    }
    
    [XmlIgnoreAttribute()]
    public bool BPOccasionTypeSpecified {
        get {
            return bPOccasionTypeFieldSpecified;
        }
        set {
            bPOccasionTypeFieldSpecified = value;
        }
    }
    
    [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public bool BPProfileQualification {
        get {
            return bPProfileQualificationField;
        }
        set {
            bPProfileQualificationField = value;
        }
    }
    
    [XmlIgnoreAttribute()]
    public bool BPProfileQualificationSpecified {
        get {
            return bPProfileQualificationFieldSpecified;
        }
        set {
            bPProfileQualificationFieldSpecified = value;
        }
    }
    
    [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string BPReward {
        get {
            return bPRewardField;
        }
        set {
            bPRewardField = value;
        }
    }
    
    [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public System.DateTime BPRewardResetDate {
        get {
            return bPRewardResetDateField;
        }
        set {
            bPRewardResetDateField = value;
        }
    }
    
    [XmlIgnoreAttribute()]
    public bool BPRewardResetDateSpecified {
        get {
            return bPRewardResetDateFieldSpecified;
        }
        set {
            bPRewardResetDateFieldSpecified = value;
        }
    }
    
    [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string BPRewardThreshold {
        get {
            return bPRewardThresholdField;
        }
        set {
            bPRewardThresholdField = value;
        }
    }
    
    [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string BPStatus {
        get {
            return bPStatusField;
        }
        set {
            bPStatusField = value;
        }
    }
    
    [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string BPType {
        get {
            return bPTypeField;
        }
        set {
            bPTypeField = value;
        }
    }
    
    [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string nextBirthdayReward {
        get {
            return nextBirthdayRewardField;
        }
        set {
            nextBirthdayRewardField = value;
        }
    }
    
    [XmlElementAttribute("purchasedItem", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
    public categoryItem[] purchasedItem {
        get {
            return purchasedItemField;
        }
        set {
            purchasedItemField = value;
        }
    }
    
    [XmlElementAttribute("queuedReward", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
    public QueuedReward[] queuedReward {
        get {
            return queuedRewardField;
        }
        set {
            queuedRewardField = value;
        }
    }
}

[GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
[DebuggerStepThroughAttribute()]
[DesignerCategoryAttribute("code")]
[XmlTypeAttribute(Namespace = "http://memberlink.ws.alohatechnologies.com/")]
[Serializable()]
public class categoryItem {
    
    private string nameField;

    private int idField;

    [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string name {
        get {
            return nameField;
        }
        set {
            nameField = value;
        }
    }
    
    [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public int iD {
        get {
            return idField;
        }
        set {
            idField = value;
        }
    }
}

[GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
[DebuggerStepThroughAttribute()]
[DesignerCategoryAttribute("code")]
[XmlTypeAttribute(Namespace = "http://memberlink.ws.alohatechnologies.com/")]
[Serializable()]
public class Reward {
    
    private string nameField;

    private int idField;

    private float amountField;

    [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string name {
        get {
            return nameField;
        }
        set {
            nameField = value;
        }
    }
    
    [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public int id {
        get {
            return idField;
        }
        set {
            idField = value;
        }
    }
    
    [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public float amount {
        get {
            return amountField;
        }
        set {
            amountField = value;
        }
    }
}

[GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
[DebuggerStepThroughAttribute()]
[DesignerCategoryAttribute("code")]
[XmlTypeAttribute(Namespace = "http://memberlink.ws.alohatechnologies.com/")]
[Serializable()]
public class rewardProgramDetail {
    
    private bonusPlanType bonusPlanTypeField;

    private bool bonusPlanTypeFieldSpecified;

    private double creditEarnedField;

    private int idField;

    private string nameField;

    private Reward[] rewardField;

    [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public bonusPlanType bonusPlanType {
        get {
            return bonusPlanTypeField;
        }
        set {
            bonusPlanTypeField = value;
        }
    }
    
    [XmlIgnoreAttribute()]
    public bool bonusPlanTypeSpecified {
        get {
            return bonusPlanTypeFieldSpecified;
        }
        set {
            bonusPlanTypeFieldSpecified = value;
        }
    }
    
    [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public double creditEarned {
        get {
            return creditEarnedField;
        }
        set {
            creditEarnedField = value;
        }
    }
    
    [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public int id {
        get {
            return idField;
        }
        set {
            idField = value;
        }
    }
    
    [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string name {
        get {
            return nameField;
        }
        set {
            nameField = value;
        }
    }
    
    [XmlElementAttribute("reward", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
    public Reward[] reward {
        get {
            return rewardField;
        }
        set {
            rewardField = value;
        }
    }
}
