using System.Xml.Serialization;

[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.18020")]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://CMP10UGI.org/PlayerDemographInfo.xsd")]
public class PlayerResponse
{
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public ResponseType responseType { get; set; }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int responseNo { get; set; }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string responseMessage { get; set; }
}
