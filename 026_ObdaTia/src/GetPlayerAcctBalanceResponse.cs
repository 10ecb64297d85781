using System.Data;
using System.ServiceModel;

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[MessageContractAttribute(WrapperName="GetPlayerAcctBalanceResponse", WrapperNamespace="http://CMP12UGI.org/", IsWrapped=true)]
public class GetPlayerAcctBalanceResponse {
    
    [MessageBodyMemberAttribute(Namespace="http://CMP12UGI.org/", Order=0)]
    public DataSet GetPlayerAcctBalanceResult;
    
    [MessageBodyMemberAttribute(Namespace="http://CMP12UGI.org/", Order=1)]
    public PlayerResponse pResponse;
    
    public GetPlayerAcctBalanceResponse() {
    }
    
    public GetPlayerAcctBalanceResponse(DataSet GetPlayerAcctBalanceResult, PlayerResponse pResponse) {
        this.GetPlayerAcctBalanceResult = GetPlayerAcctBalanceResult;
        this.pResponse = pResponse;
    }
}
