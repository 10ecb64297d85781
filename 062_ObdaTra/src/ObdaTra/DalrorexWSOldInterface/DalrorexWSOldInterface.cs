namespace ObdaTra.DalrorexWSOldInterface
{
    using System;
    using System.CodeDom.Compiler;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    [GeneratedCode("wsdl", "2.0.50727.3038")]
    public delegate void AdjustPromoCompletedEventHandler(object sender, AdjustPromoCompletedEventArgs e);

    [GeneratedCode("wsdl", "2.0.50727.3038")]
    public delegate void AdjustStubsCompletedEventHandler(object sender, AdjustStubsCompletedEventArgs e);

    [GeneratedCode("wsdl", "2.0.50727.3038")]
    public delegate void AuthorizeCompPrizeCompletedEventHandler(object sender, AuthorizeCompPrizeCompletedEventArgs e);

    [GeneratedCode("wsdl", "2.0.50727.3038")]
    public delegate void AuthorizePromoCompletedEventHandler(object sender, AuthorizePromoCompletedEventArgs e);

    [Serializable, GeneratedCode("wsdl", "2.0.50727.3038"), XmlType(Namespace="http://CMP12UGI.org/")]
    public enum AwardBy
    {
        Points,
        Dollar
    }

    [GeneratedCode("wsdl", "2.0.50727.3038")]
    public delegate void ChangePINCompletedEventHandler(object sender, ChangePINCompletedEventArgs e);

    [GeneratedCode("wsdl", "2.0.50727.3038")]
    public delegate void CreditCompsCompletedEventHandler(object sender, CreditCompsCompletedEventArgs e);

    [GeneratedCode("wsdl", "2.0.50727.3038")]
    public delegate void CreditPointsCompletedEventHandler(object sender, CreditPointsCompletedEventArgs e);

    [GeneratedCode("wsdl", "2.0.50727.3038")]
    public delegate void CreditPromoCompletedEventHandler(object sender, CreditPromoCompletedEventArgs e);

    [GeneratedCode("wsdl", "2.0.50727.3038")]
    public delegate void DebitPointsCompletedEventHandler(object sender, DebitPointsCompletedEventArgs e);

    [GeneratedCode("wsdl", "2.0.50727.3038")]
    public delegate void GetAuthorizedAmountCompletedEventHandler(object sender, GetAuthorizedAmountCompletedEventArgs e);

    [GeneratedCode("wsdl", "2.0.50727.3038")]
    public delegate void GetCreditInfoCompletedEventHandler(object sender, GetCreditInfoCompletedEventArgs e);

    [GeneratedCode("wsdl", "2.0.50727.3038")]
    public delegate void GetGamingActivityCompletedEventHandler(object sender, GetGamingActivityCompletedEventArgs e);

    [GeneratedCode("wsdl", "2.0.50727.3038")]
    public delegate void GetKioskPrizesCompletedEventHandler(object sender, GetKioskPrizesCompletedEventArgs e);

    [GeneratedCode("wsdl", "2.0.50727.3038")]
    public delegate void GetOpenCompDetailsCompletedEventHandler(object sender, GetOpenCompDetailsCompletedEventArgs e);

    [GeneratedCode("wsdl", "2.0.50727.3038")]
    public delegate void GetOpenPromoDetailsCompletedEventHandler(object sender, GetOpenPromoDetailsCompletedEventArgs e);

    [GeneratedCode("wsdl", "2.0.50727.3038")]
    public delegate void GetPlayerAcctBalanceCompletedEventHandler(object sender, GetPlayerAcctBalanceCompletedEventArgs e);

    [GeneratedCode("wsdl", "2.0.50727.3038")]
    public delegate void GetPlayerInfoCompletedEventHandler(object sender, GetPlayerInfoCompletedEventArgs e);

    [GeneratedCode("wsdl", "2.0.50727.3038")]
    public delegate void GetPlayerRatingsCompletedEventHandler(object sender, GetPlayerRatingsCompletedEventArgs e);

    [GeneratedCode("wsdl", "2.0.50727.3038")]
    public delegate void GetPointsConvRateCompletedEventHandler(object sender, GetPointsConvRateCompletedEventArgs e);

    [GeneratedCode("wsdl", "2.0.50727.3038")]
    public delegate void GetSlotBuyinCompletedEventHandler(object sender, GetSlotBuyinCompletedEventArgs e);

    [GeneratedCode("wsdl", "2.0.50727.3038")]
    public delegate void GetTableAccountingInfoCompletedEventHandler(object sender, GetTableAccountingInfoCompletedEventArgs e);

    [GeneratedCode("wsdl", "2.0.50727.3038")]
    public delegate void GetTableBuyinCompletedEventHandler(object sender, GetTableBuyinCompletedEventArgs e);

    [GeneratedCode("wsdl", "2.0.50727.3038")]
    public delegate void GetTaxDocsByDateCompletedEventHandler(object sender, GetTaxDocsByDateCompletedEventArgs e);

    [GeneratedCode("wsdl", "2.0.50727.3038")]
    public delegate void GetTaxDocsByEmpCompletedEventHandler(object sender, GetTaxDocsByEmpCompletedEventArgs e);

    [GeneratedCode("wsdl", "2.0.50727.3038")]
    public delegate void RedeemCompsCompletedEventHandler(object sender, RedeemCompsCompletedEventArgs e);

    [GeneratedCode("wsdl", "2.0.50727.3038")]
    public delegate void RedeemCompsPosCompletedEventHandler(object sender, RedeemCompsPosCompletedEventArgs e);

    [GeneratedCode("wsdl", "2.0.50727.3038")]
    public delegate void RedeemFreeParkingCompletedEventHandler(object sender, RedeemFreeParkingCompletedEventArgs e);

    [GeneratedCode("wsdl", "2.0.50727.3038")]
    public delegate void RedeemPointPrizeCompletedEventHandler(object sender, RedeemPointPrizeCompletedEventArgs e);

    [GeneratedCode("wsdl", "2.0.50727.3038")]
    public delegate void RedeemPromoCompletedEventHandler(object sender, RedeemPromoCompletedEventArgs e);

    [GeneratedCode("wsdl", "2.0.50727.3038")]
    public delegate void RedeemPromoPrizeCompletedEventHandler(object sender, RedeemPromoPrizeCompletedEventArgs e);

    [GeneratedCode("wsdl", "2.0.50727.3038")]
    public delegate void RedeemPromos2PosCompletedEventHandler(object sender, RedeemPromos2PosCompletedEventArgs e);

    [GeneratedCode("wsdl", "2.0.50727.3038")]
    public delegate void RedeemPromosPosCompletedEventHandler(object sender, RedeemPromosPosCompletedEventArgs e);

    [GeneratedCode("wsdl", "2.0.50727.3038")]
    public delegate void RegisterNewPatronCompletedEventHandler(object sender, RegisterNewPatronCompletedEventArgs e);

    [Serializable, GeneratedCode("wsdl", "2.0.50727.3038"), XmlType(Namespace="http://CMP10UGI.org/PlayerDemographInfo.xsd")]
    public enum ResponseType
    {
        None,
        Warning,
        ApplicationError,
        SystemError
    }

    [GeneratedCode("wsdl", "2.0.50727.3038")]
    public delegate void SettleCompCompletedEventHandler(object sender, SettleCompCompletedEventArgs e);

    [GeneratedCode("wsdl", "2.0.50727.3038")]
    public delegate void SettlePromo2CompletedEventHandler(object sender, SettlePromo2CompletedEventArgs e);

    [GeneratedCode("wsdl", "2.0.50727.3038")]
    public delegate void SettlePromoCompletedEventHandler(object sender, SettlePromoCompletedEventArgs e);

    [GeneratedCode("wsdl", "2.0.50727.3038")]
    public delegate void UpdatePlayerInfoCompletedEventHandler(object sender, UpdatePlayerInfoCompletedEventArgs e);

    [GeneratedCode("wsdl", "2.0.50727.3038")]
    public delegate void ValidatePINCompletedEventHandler(object sender, ValidatePINCompletedEventArgs e);

    [GeneratedCode("wsdl", "2.0.50727.3038")]
    public delegate void VoidAwardSettlementCompletedEventHandler(object sender, VoidAwardSettlementCompletedEventArgs e);

    [GeneratedCode("wsdl", "2.0.50727.3038")]
    public delegate void VoidAwardsCompletedEventHandler(object sender, VoidAwardsCompletedEventArgs e);
}
