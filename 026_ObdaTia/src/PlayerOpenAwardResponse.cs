using System.Xml.Serialization;

[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.18020")]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://CMP12UGI.org/")]
public class PlayerOpenAwardResponse
{
    
    [System.Xml.Serialization.XmlArrayAttribute(Order=0)]
    public PlayerAward[] AwardRespList { get; set; }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=1)]
    public StatusMessage StatusMsgs { get; set; }
}
