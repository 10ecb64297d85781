[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ServiceModel.MessageContractAttribute(WrapperName="RedeemComps", WrapperNamespace="http://CMP12UGI.org/", IsWrapped=true)]
[System.Diagnostics.DebuggerStepThroughAttribute()]
public partial class RedeemCompsRequest {
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://CMP12UGI.org/", Order=0)]
    public long transactionID;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://CMP12UGI.org/", Order=1)]
    public string Acct;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://CMP12UGI.org/", Order=2)]
    public double value;
    
    public RedeemCompsRequest() {
    }
    
    public RedeemCompsRequest(long transactionID, string Acct, double value) {
        this.transactionID = transactionID;
        this.Acct = Acct;
        this.value = value;
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ServiceModel.MessageContractAttribute(WrapperName="RedeemCompsResponse", WrapperNamespace="http://CMP12UGI.org/", IsWrapped=true)]
[System.Diagnostics.DebuggerStepThroughAttribute()]
public partial class RedeemCompsResponse {
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://CMP12UGI.org/", Order=0)]
    public bool RedeemCompsResult;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://CMP12UGI.org/", Order=1)]
    public PlayerResponse pResponse;
    
    public RedeemCompsResponse() {
    }
    
    public RedeemCompsResponse(bool RedeemCompsResult, PlayerResponse pResponse) {
        this.RedeemCompsResult = RedeemCompsResult;
        this.pResponse = pResponse;
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ServiceModel.MessageContractAttribute(WrapperName="RedeemPromo", WrapperNamespace="http://CMP12UGI.org/", IsWrapped=true)]
[System.Diagnostics.DebuggerStepThroughAttribute()]
public partial class RedeemPromoRequest {
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://CMP12UGI.org/", Order=0)]
    public long transactionID;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://CMP12UGI.org/", Order=1)]
    public string Acct;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://CMP12UGI.org/", Order=2)]
    public double value;
    
    public RedeemPromoRequest() {
    }
    
    public RedeemPromoRequest(long transactionID, string Acct, double value) {
        this.transactionID = transactionID;
        this.Acct = Acct;
        this.value = value;
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ServiceModel.MessageContractAttribute(WrapperName="RedeemPromoResponse", WrapperNamespace="http://CMP12UGI.org/", IsWrapped=true)]
[System.Diagnostics.DebuggerStepThroughAttribute()]
public partial class RedeemPromoResponse {
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://CMP12UGI.org/", Order=0)]
    public bool RedeemPromoResult;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://CMP12UGI.org/", Order=1)]
    public PlayerResponse pResponse;
    
    public RedeemPromoResponse() {
    }
    
    public RedeemPromoResponse(bool RedeemPromoResult, PlayerResponse pResponse) {
        this.RedeemPromoResult = RedeemPromoResult;
        this.pResponse = pResponse;
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ServiceModel.MessageContractAttribute(WrapperName="RedeemPromos2Pos", WrapperNamespace="http://CMP12UGI.org/", IsWrapped=true)]
[System.Diagnostics.DebuggerStepThroughAttribute()]
public partial class RedeemPromos2PosRequest {
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://CMP12UGI.org/", Order=0)]
    public string Acct;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://CMP12UGI.org/", Order=1)]
    public double value;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://CMP12UGI.org/", Order=2)]
    public string Outlet;
    
    public RedeemPromos2PosRequest() {
    }
    
    public RedeemPromos2PosRequest(string Acct, double value, string Outlet) {
        this.Acct = Acct;
        this.value = value;
        this.Outlet = Outlet;
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ServiceModel.MessageContractAttribute(WrapperName="RedeemPromos2PosResponse", WrapperNamespace="http://CMP12UGI.org/", IsWrapped=true)]
[System.Diagnostics.DebuggerStepThroughAttribute()]
public partial class RedeemPromos2PosResponse {
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://CMP12UGI.org/", Order=0)]
    public bool RedeemPromos2PosResult;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://CMP12UGI.org/", Order=1)]
    public PlayerResponse pResponse;
    
    public RedeemPromos2PosResponse() {
    }
    
    public RedeemPromos2PosResponse(bool RedeemPromos2PosResult, PlayerResponse pResponse) {
        this.RedeemPromos2PosResult = RedeemPromos2PosResult;
        this.pResponse = pResponse;
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ServiceModel.MessageContractAttribute(WrapperName="RedeemPromosPos", WrapperNamespace="http://CMP12UGI.org/", IsWrapped=true)]
[System.Diagnostics.DebuggerStepThroughAttribute()]
public partial class RedeemPromosPosRequest {
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://CMP12UGI.org/", Order=0)]
    public string Acct;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://CMP12UGI.org/", Order=1)]
    public double value;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://CMP12UGI.org/", Order=2)]
    public string Outlet;
    
    public RedeemPromosPosRequest() {
    }
    
    public RedeemPromosPosRequest(string Acct, double value, string Outlet) {
        this.Acct = Acct;
        this.value = value;
        this.Outlet = Outlet;
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ServiceModel.MessageContractAttribute(WrapperName="RedeemPromosPosResponse", WrapperNamespace="http://CMP12UGI.org/", IsWrapped=true)]
[System.Diagnostics.DebuggerStepThroughAttribute()]
public partial class RedeemPromosPosResponse {
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://CMP12UGI.org/", Order=0)]
    public bool RedeemPromosPosResult;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://CMP12UGI.org/", Order=1)]
    public PlayerResponse pResponse;
    
    public RedeemPromosPosResponse() {
    }
    
    public RedeemPromosPosResponse(bool RedeemPromosPosResult, PlayerResponse pResponse) {
        this.RedeemPromosPosResult = RedeemPromosPosResult;
        this.pResponse = pResponse;
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ServiceModel.MessageContractAttribute(WrapperName="SettleAward", WrapperNamespace="http://CMP12UGI.org/", IsWrapped=true)]
[System.Diagnostics.DebuggerStepThroughAttribute()]
public partial class SettleAwardRequest {
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://CMP12UGI.org/", Order=0)]
    public long transactionID;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://CMP12UGI.org/", Order=1)]
    public string Acct;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://CMP12UGI.org/", Order=2)]
    public decimal awardUsed;
    
    public SettleAwardRequest() {
    }
    
    public SettleAwardRequest(long transactionID, string Acct, decimal awardUsed) {
        this.transactionID = transactionID;
        this.Acct = Acct;
        this.awardUsed = awardUsed;
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ServiceModel.MessageContractAttribute(WrapperName="SettleAwardResponse", WrapperNamespace="http://CMP12UGI.org/", IsWrapped=true)]
[System.Diagnostics.DebuggerStepThroughAttribute()]
public partial class SettleAwardResponse {
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://CMP12UGI.org/", Order=0)]
    public decimal SettleAwardResult;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://CMP12UGI.org/", Order=1)]
    public PlayerResponse pResponse;
    
    public SettleAwardResponse() {
    }
    
    public SettleAwardResponse(decimal SettleAwardResult, PlayerResponse pResponse) {
        this.SettleAwardResult = SettleAwardResult;
        this.pResponse = pResponse;
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ServiceModel.MessageContractAttribute(WrapperName="VoidAwardSettlement", WrapperNamespace="http://CMP12UGI.org/", IsWrapped=true)]
[System.Diagnostics.DebuggerStepThroughAttribute()]
public partial class VoidAwardSettlementRequest {
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://CMP12UGI.org/", Order=0)]
    public long transactionID;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://CMP12UGI.org/", Order=1)]
    public string Acct;
    
    public VoidAwardSettlementRequest() {
    }
    
    public VoidAwardSettlementRequest(long transactionID, string Acct) {
        this.transactionID = transactionID;
        this.Acct = Acct;
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ServiceModel.MessageContractAttribute(WrapperName="VoidAwardSettlementResponse", WrapperNamespace="http://CMP12UGI.org/", IsWrapped=true)]
[System.Diagnostics.DebuggerStepThroughAttribute()]
public partial class VoidAwardSettlementResponse {
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://CMP12UGI.org/", Order=0)]
    public bool VoidAwardSettlementResult;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://CMP12UGI.org/", Order=1)]
    public PlayerResponse pResponse;
    
    public VoidAwardSettlementResponse() {
    }
    
    public VoidAwardSettlementResponse(bool VoidAwardSettlementResult, PlayerResponse pResponse) {
        this.VoidAwardSettlementResult = VoidAwardSettlementResult;
        this.pResponse = pResponse;
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
public partial class AlohaSoapClient : System.ServiceModel.ClientBase<AlohaSoap>, AlohaSoap {
    
    public AlohaSoapClient() {
    }
    
    public AlohaSoapClient(string endpointConfigurationName) : 
            base(endpointConfigurationName) {
    }
    
    public AlohaSoapClient(string endpointConfigurationName, string remoteAddress) : 
            base(endpointConfigurationName, remoteAddress) {
    }
    
    public AlohaSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
            base(endpointConfigurationName, remoteAddress) {
    }
    
    public AlohaSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
            base(binding, remoteAddress) {
    }



    public System.Data.DataSet GetPlayerInfo(string Acct, string FirstName, string LastName, string BirthDt, string ID1Type, string ID1, string ID2Type, string ID2, string TaxId) {
        return base.Channel.GetPlayerInfo(Acct, FirstName, LastName, BirthDt, ID1Type, ID1, ID2Type, ID2, TaxId);
    }
    

    public RedeemParkingStatus RedeemFreeParking(string Acct, string Outlet) {
        return base.Channel.RedeemFreeParking(Acct, Outlet);
    }
    

    public bool AuthorizeCompPrize(string prizeId, string Acct, int quantity, string authEmpId) {
        return base.Channel.AuthorizeCompPrize(prizeId, Acct, quantity, authEmpId);
    }
    

    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    CreditCompsResponse AlohaSoap.CreditComps(CreditCompsRequest request) {
        return base.Channel.CreditComps(request);
    }
    

    public double CreditComps(long transactionID, string Acct, AwardBy awardBy, double value, out PlayerResponse pResponse) {
        CreditCompsRequest inValue = new CreditCompsRequest();
        inValue.transactionID = transactionID;
        inValue.Acct = Acct;
        inValue.awardBy = awardBy;
        inValue.value = value;
        CreditCompsResponse retVal = ((AlohaSoap)(this)).CreditComps(inValue);
        pResponse = retVal.pResponse;
        return retVal.CreditCompsResult;
    }
    

    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    CreditPointsResponse AlohaSoap.CreditPoints(CreditPointsRequest request) {
        return base.Channel.CreditPoints(request);
    }
    

    public int CreditPoints(long transactionID, string Acct, AwardBy awardBy, double value, out PlayerResponse pResponse) {
        CreditPointsRequest inValue = new CreditPointsRequest();
        inValue.transactionID = transactionID;
        inValue.Acct = Acct;
        inValue.awardBy = awardBy;
        inValue.value = value;
        CreditPointsResponse retVal = ((AlohaSoap)(this)).CreditPoints(inValue);
        pResponse = retVal.pResponse;
        return retVal.CreditPointsResult;
    }
    

    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    CreditPromoResponse AlohaSoap.CreditPromo(CreditPromoRequest request) {
        return base.Channel.CreditPromo(request);
    }
    

    public double CreditPromo(long transactionID, string Acct, AwardBy awardBy, double value, out PlayerResponse pResponse) {
        CreditPromoRequest inValue = new CreditPromoRequest();
        inValue.transactionID = transactionID;
        inValue.Acct = Acct;
        inValue.awardBy = awardBy;
        inValue.value = value;
        CreditPromoResponse retVal = ((AlohaSoap)(this)).CreditPromo(inValue);
        pResponse = retVal.pResponse;
        return retVal.CreditPromoResult;
    }
    

    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    GetAuthorizedAmountResponse AlohaSoap.GetAuthorizedAmount(GetAuthorizedAmountRequest request) {
        return base.Channel.GetAuthorizedAmount(request);
    }
    

    public System.Data.DataSet GetAuthorizedAmount(long transactionID, out PlayerResponse pResponse) {
        GetAuthorizedAmountRequest inValue = new GetAuthorizedAmountRequest();
        inValue.transactionID = transactionID;
        GetAuthorizedAmountResponse retVal = ((AlohaSoap)(this)).GetAuthorizedAmount(inValue);
        pResponse = retVal.pResponse;
        return retVal.GetAuthorizedAmountResult;
    }
    

    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    GetPlayerAcctBalanceResponse AlohaSoap.GetPlayerAcctBalance(GetPlayerAcctBalanceRequest request) {
        return base.Channel.GetPlayerAcctBalance(request);
    }
    

    public System.Data.DataSet GetPlayerAcctBalance(string Acct, out PlayerResponse pResponse) {
        GetPlayerAcctBalanceRequest inValue = new GetPlayerAcctBalanceRequest();
        inValue.Acct = Acct;
        GetPlayerAcctBalanceResponse retVal = ((AlohaSoap)(this)).GetPlayerAcctBalance(inValue);
        pResponse = retVal.pResponse;
        return retVal.GetPlayerAcctBalanceResult;
    }
    

    public double GetPointsConvRate() {
        return base.Channel.GetPointsConvRate();
    }
    

    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    RedeemCompsPosResponse AlohaSoap.RedeemCompsPos(RedeemCompsPosRequest request) {
        return base.Channel.RedeemCompsPos(request);
    }
    

    public bool RedeemCompsPos(string Acct, double value, string Outlet, out PlayerResponse pResponse) {
        RedeemCompsPosRequest inValue = new RedeemCompsPosRequest();
        inValue.Acct = Acct;
        inValue.value = value;
        inValue.Outlet = Outlet;
        RedeemCompsPosResponse retVal = ((AlohaSoap)(this)).RedeemCompsPos(inValue);
        pResponse = retVal.pResponse;
        return retVal.RedeemCompsPosResult;
    }
    

    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    RedeemCompsResponse AlohaSoap.RedeemComps(RedeemCompsRequest request) {
        return base.Channel.RedeemComps(request);
    }
    

    public bool RedeemComps(long transactionID, string Acct, double value, out PlayerResponse pResponse) {
        RedeemCompsRequest inValue = new RedeemCompsRequest();
        inValue.transactionID = transactionID;
        inValue.Acct = Acct;
        inValue.value = value;
        RedeemCompsResponse retVal = ((AlohaSoap)(this)).RedeemComps(inValue);
        pResponse = retVal.pResponse;
        return retVal.RedeemCompsResult;
    }
    

    public bool RedeemPointPrize(string prizeId, string Acct, int quantity, string authEmpId) {
        return base.Channel.RedeemPointPrize(prizeId, Acct, quantity, authEmpId);
    }
    

    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    RedeemPromoResponse AlohaSoap.RedeemPromo(RedeemPromoRequest request) {
        return base.Channel.RedeemPromo(request);
    }
    

    public bool RedeemPromo(long transactionID, string Acct, double value, out PlayerResponse pResponse) {
        RedeemPromoRequest inValue = new RedeemPromoRequest();
        inValue.transactionID = transactionID;
        inValue.Acct = Acct;
        inValue.value = value;
        RedeemPromoResponse retVal = ((AlohaSoap)(this)).RedeemPromo(inValue);
        pResponse = retVal.pResponse;
        return retVal.RedeemPromoResult;
    }
    

    public bool RedeemPromoPrize(string prizeId, string Acct, int quantity, string authEmpId) {
        return base.Channel.RedeemPromoPrize(prizeId, Acct, quantity, authEmpId);
    }
    

    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    RedeemPromos2PosResponse AlohaSoap.RedeemPromos2Pos(RedeemPromos2PosRequest request) {
        return base.Channel.RedeemPromos2Pos(request);
    }
    

    public bool RedeemPromos2Pos(string Acct, double value, string Outlet, out PlayerResponse pResponse) {
        RedeemPromos2PosRequest inValue = new RedeemPromos2PosRequest();
        inValue.Acct = Acct;
        inValue.value = value;
        inValue.Outlet = Outlet;
        RedeemPromos2PosResponse retVal = ((AlohaSoap)(this)).RedeemPromos2Pos(inValue);
        pResponse = retVal.pResponse;
        return retVal.RedeemPromos2PosResult;
    }
    

    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    RedeemPromosPosResponse AlohaSoap.RedeemPromosPos(RedeemPromosPosRequest request) {
        return base.Channel.RedeemPromosPos(request);
    }
    

    public bool RedeemPromosPos(string Acct, double value, string Outlet, out PlayerResponse pResponse) {
        RedeemPromosPosRequest inValue = new RedeemPromosPosRequest();
        inValue.Acct = Acct;
        inValue.value = value;
        inValue.Outlet = Outlet;
        RedeemPromosPosResponse retVal = ((AlohaSoap)(this)).RedeemPromosPos(inValue);
        pResponse = retVal.pResponse;
        return retVal.RedeemPromosPosResult;
    }
    

    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    SettleAwardResponse AlohaSoap.SettleAward(SettleAwardRequest request) {
        return base.Channel.SettleAward(request);
    }
    

    public decimal SettleAward(long transactionID, string Acct, decimal awardUsed, out PlayerResponse pResponse) {
        SettleAwardRequest inValue = new SettleAwardRequest();
        inValue.transactionID = transactionID;
        inValue.Acct = Acct;
        inValue.awardUsed = awardUsed;
        SettleAwardResponse retVal = ((AlohaSoap)(this)).SettleAward(inValue);
        pResponse = retVal.pResponse;
        return retVal.SettleAwardResult;
    }
    

    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    VoidAwardSettlementResponse AlohaSoap.VoidAwardSettlement(VoidAwardSettlementRequest request) {
        return base.Channel.VoidAwardSettlement(request);
    }
    

    public bool VoidAwardSettlement(long transactionID, string Acct, out PlayerResponse pResponse) {
        VoidAwardSettlementRequest inValue = new VoidAwardSettlementRequest();
        inValue.transactionID = transactionID;
        inValue.Acct = Acct;
        VoidAwardSettlementResponse retVal = ((AlohaSoap)(this)).VoidAwardSettlement(inValue);
        pResponse = retVal.pResponse;
        return retVal.VoidAwardSettlementResult;
    }
    

    public bool VoidAwards(string Acct, long transactionID) {
        return base.Channel.VoidAwards(Acct, transactionID);
    }
    

    public PlayerOpenAwardResponse GetOpenAwardsbyList(string Acct) {
        return base.Channel.GetOpenAwardsbyList(Acct);
    }
}
