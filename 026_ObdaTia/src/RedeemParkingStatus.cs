using System.Xml.Serialization;


[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.18020")]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://CMP12UGI.org/")]
public class RedeemParkingStatus
{
    
    [System.Xml.Serialization.XmlElementAttribute(Order=0)]
    public Response Response { get; set; }
}

[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.18020")]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://CMP12UGI.org/")]
public class Response
{
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
    public int? StatusCode { get; set; }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=1)]
    public string Status { get; set; }
}
