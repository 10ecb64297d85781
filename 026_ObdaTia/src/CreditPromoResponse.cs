using System.ServiceModel;

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[MessageContractAttribute(WrapperName="CreditPromoResponse", WrapperNamespace="http://CMP12UGI.org/", IsWrapped=true)]
public class CreditPromoResponse {
    
    [MessageBodyMemberAttribute(Namespace="http://CMP12UGI.org/", Order=0)]
    public double CreditPromoResult;
    
    [MessageBodyMemberAttribute(Namespace="http://CMP12UGI.org/", Order=1)]
    public PlayerResponse pResponse;
    
    public CreditPromoResponse() {
    }
    
    public CreditPromoResponse(double CreditPromoResult, PlayerResponse pResponse) {
        this.CreditPromoResult = CreditPromoResult;
        this.pResponse = pResponse;
    }
}
