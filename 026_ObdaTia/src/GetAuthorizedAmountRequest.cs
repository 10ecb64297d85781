using System.ServiceModel;

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[MessageContractAttribute(WrapperName="GetAuthorizedAmount", WrapperNamespace="http://CMP12UGI.org/", IsWrapped=true)]
public class GetAuthorizedAmountRequest {
    
    [MessageBodyMemberAttribute(Namespace="http://CMP12UGI.org/", Order=0)]
    public long transactionID;
    
    public GetAuthorizedAmountRequest() {
    }
    
    public GetAuthorizedAmountRequest(long transactionID) {
        this.transactionID = transactionID;
    }
}
