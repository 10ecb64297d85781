using System.ServiceModel;

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[MessageContractAttribute(WrapperName="RedeemCompsPosResponse", WrapperNamespace="http://CMP12UGI.org/", IsWrapped=true)]
public class RedeemCompsPosResponse {
    
    [MessageBodyMemberAttribute(Namespace="http://CMP12UGI.org/", Order=0)]
    public bool RedeemCompsPosResult;
    
    [MessageBodyMemberAttribute(Namespace="http://CMP12UGI.org/", Order=1)]
    public PlayerResponse pResponse;
    
    public RedeemCompsPosResponse() {
    }
    
    public RedeemCompsPosResponse(bool RedeemCompsPosResult, PlayerResponse pResponse) {
        this.RedeemCompsPosResult = RedeemCompsPosResult;
        this.pResponse = pResponse;
    }
}
