// The service contract of the CMP12UGI loyalty web service (ns http://CMP12UGI.org/) and the enums its
// messages carry: the part of the service reference that Reference.cs and the other generated files here
// lack. OneCard_AlohaService hosts it; AlohaSoapClient calls it.

[System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.18020")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://CMP12UGI.org/")]
public enum AwardBy
{
    Points,
    Dollar,
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.18020")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://CMP10UGI.org/PlayerDemographInfo.xsd")]
public enum ResponseType
{
    None,
    Warning,
    ApplicationError,
    SystemError,
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ServiceModel.ServiceContractAttribute(Namespace="http://CMP12UGI.org/", ConfigurationName="AlohaSoap")]
public interface AlohaSoap
{
    [System.ServiceModel.OperationContractAttribute(Action="http://CMP12UGI.org/GetPlayerInfo", ReplyAction="*")]
    [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
    System.Data.DataSet GetPlayerInfo(string Acct, string FirstName, string LastName, string BirthDt, string ID1Type, string ID1, string ID2Type, string ID2, string TaxId);

    [System.ServiceModel.OperationContractAttribute(Action="http://CMP12UGI.org/RedeemFreeParking", ReplyAction="*")]
    [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
    RedeemParkingStatus RedeemFreeParking(string Acct, string Outlet);

    [System.ServiceModel.OperationContractAttribute(Action="http://CMP12UGI.org/AuthorizeCompPrize", ReplyAction="*")]
    [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
    bool AuthorizeCompPrize(string prizeId, string Acct, int quantity, string authEmpId);

    [System.ServiceModel.OperationContractAttribute(Action="http://CMP12UGI.org/CreditComps", ReplyAction="*")]
    [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
    CreditCompsResponse CreditComps(CreditCompsRequest request);

    [System.ServiceModel.OperationContractAttribute(Action="http://CMP12UGI.org/CreditPoints", ReplyAction="*")]
    [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
    CreditPointsResponse CreditPoints(CreditPointsRequest request);

    [System.ServiceModel.OperationContractAttribute(Action="http://CMP12UGI.org/CreditPromo", ReplyAction="*")]
    [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
    CreditPromoResponse CreditPromo(CreditPromoRequest request);

    [System.ServiceModel.OperationContractAttribute(Action="http://CMP12UGI.org/GetAuthorizedAmount", ReplyAction="*")]
    [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
    GetAuthorizedAmountResponse GetAuthorizedAmount(GetAuthorizedAmountRequest request);

    [System.ServiceModel.OperationContractAttribute(Action="http://CMP12UGI.org/GetPlayerAcctBalance", ReplyAction="*")]
    [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
    GetPlayerAcctBalanceResponse GetPlayerAcctBalance(GetPlayerAcctBalanceRequest request);

    [System.ServiceModel.OperationContractAttribute(Action="http://CMP12UGI.org/GetPointsConvRate", ReplyAction="*")]
    [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
    double GetPointsConvRate();

    [System.ServiceModel.OperationContractAttribute(Action="http://CMP12UGI.org/RedeemCompsPos", ReplyAction="*")]
    [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
    RedeemCompsPosResponse RedeemCompsPos(RedeemCompsPosRequest request);

    [System.ServiceModel.OperationContractAttribute(Action="http://CMP12UGI.org/RedeemComps", ReplyAction="*")]
    [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
    RedeemCompsResponse RedeemComps(RedeemCompsRequest request);

    [System.ServiceModel.OperationContractAttribute(Action="http://CMP12UGI.org/RedeemPointPrize", ReplyAction="*")]
    [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
    bool RedeemPointPrize(string prizeId, string Acct, int quantity, string authEmpId);

    [System.ServiceModel.OperationContractAttribute(Action="http://CMP12UGI.org/RedeemPromo", ReplyAction="*")]
    [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
    RedeemPromoResponse RedeemPromo(RedeemPromoRequest request);

    [System.ServiceModel.OperationContractAttribute(Action="http://CMP12UGI.org/RedeemPromoPrize", ReplyAction="*")]
    [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
    bool RedeemPromoPrize(string prizeId, string Acct, int quantity, string authEmpId);

    [System.ServiceModel.OperationContractAttribute(Action="http://CMP12UGI.org/RedeemPromos2Pos", ReplyAction="*")]
    [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
    RedeemPromos2PosResponse RedeemPromos2Pos(RedeemPromos2PosRequest request);

    [System.ServiceModel.OperationContractAttribute(Action="http://CMP12UGI.org/RedeemPromosPos", ReplyAction="*")]
    [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
    RedeemPromosPosResponse RedeemPromosPos(RedeemPromosPosRequest request);

    [System.ServiceModel.OperationContractAttribute(Action="http://CMP12UGI.org/SettleAward", ReplyAction="*")]
    [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
    SettleAwardResponse SettleAward(SettleAwardRequest request);

    [System.ServiceModel.OperationContractAttribute(Action="http://CMP12UGI.org/VoidAwardSettlement", ReplyAction="*")]
    [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
    VoidAwardSettlementResponse VoidAwardSettlement(VoidAwardSettlementRequest request);

    [System.ServiceModel.OperationContractAttribute(Action="http://CMP12UGI.org/VoidAwards", ReplyAction="*")]
    [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
    bool VoidAwards(string Acct, long transactionID);

    [System.ServiceModel.OperationContractAttribute(Action="http://CMP12UGI.org/GetOpenAwardsbyList", ReplyAction="*")]
    [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
    PlayerOpenAwardResponse GetOpenAwardsbyList(string Acct);
}
