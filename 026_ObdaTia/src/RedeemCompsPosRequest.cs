using System.ServiceModel;

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[MessageContractAttribute(WrapperName="RedeemCompsPos", WrapperNamespace="http://CMP12UGI.org/", IsWrapped=true)]
public class RedeemCompsPosRequest {
    
    [MessageBodyMemberAttribute(Namespace="http://CMP12UGI.org/", Order=0)]
    public string Acct;
    
    [MessageBodyMemberAttribute(Namespace="http://CMP12UGI.org/", Order=1)]
    public double value;
    
    [MessageBodyMemberAttribute(Namespace="http://CMP12UGI.org/", Order=2)]
    public string Outlet;
    
    public RedeemCompsPosRequest() {
    }
    
    public RedeemCompsPosRequest(string Acct, double value, string Outlet) {
        this.Acct = Acct;
        this.value = value;
        this.Outlet = Outlet;
    }
}
