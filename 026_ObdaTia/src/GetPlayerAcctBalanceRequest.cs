using System.ServiceModel;

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[MessageContractAttribute(WrapperName="GetPlayerAcctBalance", WrapperNamespace="http://CMP12UGI.org/", IsWrapped=true)]
public class GetPlayerAcctBalanceRequest {
    
    [MessageBodyMemberAttribute(Namespace="http://CMP12UGI.org/", Order=0)]
    public string Acct;
    
    public GetPlayerAcctBalanceRequest() {
    }
    
    public GetPlayerAcctBalanceRequest(string Acct) {
        this.Acct = Acct;
    }
}
