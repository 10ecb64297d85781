using System.Xml.Serialization;


[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.18020")]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://CMP12UGI.org/")]
public class PlayerAward
{
    
    [System.Xml.Serialization.XmlElementAttribute(Order=0)]
    public int TransactionId { get; set; }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=1)]
    public string PrizeCode { get; set; }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=2)]
    public decimal PrizeValue { get; set; }
}
