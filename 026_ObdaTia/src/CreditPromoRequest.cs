using System.ServiceModel;

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[MessageContractAttribute(WrapperName="CreditPromo", WrapperNamespace="http://CMP12UGI.org/", IsWrapped=true)]
public class CreditPromoRequest {
    
    [MessageBodyMemberAttribute(Namespace="http://CMP12UGI.org/", Order=0)]
    public long transactionID;
    
    [MessageBodyMemberAttribute(Namespace="http://CMP12UGI.org/", Order=1)]
    public string Acct;
    
    [MessageBodyMemberAttribute(Namespace="http://CMP12UGI.org/", Order=2)]
    public AwardBy awardBy;
    
    [MessageBodyMemberAttribute(Namespace="http://CMP12UGI.org/", Order=3)]
    public double value;
    
    public CreditPromoRequest() {
    }
    
    public CreditPromoRequest(long transactionID, string Acct, AwardBy awardBy, double value) {
        this.transactionID = transactionID;
        this.Acct = Acct;
        this.awardBy = awardBy;
        this.value = value;
    }
}
