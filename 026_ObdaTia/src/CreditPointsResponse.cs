using System.ServiceModel;

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[MessageContractAttribute(WrapperName="CreditPointsResponse", WrapperNamespace="http://CMP12UGI.org/", IsWrapped=true)]
public class CreditPointsResponse {
    
    [MessageBodyMemberAttribute(Namespace="http://CMP12UGI.org/", Order=0)]
    public int CreditPointsResult;
    
    [MessageBodyMemberAttribute(Namespace="http://CMP12UGI.org/", Order=1)]
    public PlayerResponse pResponse;
    
    public CreditPointsResponse() {
    }
    
    public CreditPointsResponse(int CreditPointsResult, PlayerResponse pResponse) {
        this.CreditPointsResult = CreditPointsResult;
        this.pResponse = pResponse;
    }
}
