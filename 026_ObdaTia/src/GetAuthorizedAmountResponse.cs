using System.Data;
using System.ServiceModel;

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[MessageContractAttribute(WrapperName="GetAuthorizedAmountResponse", WrapperNamespace="http://CMP12UGI.org/", IsWrapped=true)]
public class GetAuthorizedAmountResponse {
    
    [MessageBodyMemberAttribute(Namespace="http://CMP12UGI.org/", Order=0)]
    public DataSet GetAuthorizedAmountResult;
    
    [MessageBodyMemberAttribute(Namespace="http://CMP12UGI.org/", Order=1)]
    public PlayerResponse pResponse;
    
    public GetAuthorizedAmountResponse() {
    }
    
    public GetAuthorizedAmountResponse(DataSet GetAuthorizedAmountResult, PlayerResponse pResponse) {
        this.GetAuthorizedAmountResult = GetAuthorizedAmountResult;
        this.pResponse = pResponse;
    }
}
