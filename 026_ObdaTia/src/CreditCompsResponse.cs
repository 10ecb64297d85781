using System.ServiceModel;

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[MessageContractAttribute(WrapperName="CreditCompsResponse", WrapperNamespace="http://CMP12UGI.org/", IsWrapped=true)]
public class CreditCompsResponse {
    
    [MessageBodyMemberAttribute(Namespace="http://CMP12UGI.org/", Order=0)]
    public double CreditCompsResult;
    
    [MessageBodyMemberAttribute(Namespace="http://CMP12UGI.org/", Order=1)]
    public PlayerResponse pResponse;
    
    public CreditCompsResponse() {
    }
    
    public CreditCompsResponse(double CreditCompsResult, PlayerResponse pResponse) {
        this.CreditCompsResult = CreditCompsResult;
        this.pResponse = pResponse;
    }
}
