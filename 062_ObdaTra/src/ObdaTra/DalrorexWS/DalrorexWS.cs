namespace ObdaTra.DalrorexWS
{
    using System;
    using System.CodeDom.Compiler;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    [GeneratedCode("wsdl", "4.0.30319.1")]
    public delegate void AuthorizeCompPrizeCompletedEventHandler(object sender, AuthorizeCompPrizeCompletedEventArgs e);

    [Serializable, GeneratedCode("wsdl", "4.0.30319.1"), XmlType(Namespace="http://CMP12UGI.org/")]
    public enum AwardBy
    {
        Points,
        Dollar
    }

    [GeneratedCode("wsdl", "4.0.30319.1")]
    public delegate void CreditCompsCompletedEventHandler(object sender, CreditCompsCompletedEventArgs e);

    [GeneratedCode("wsdl", "4.0.30319.1")]
    public delegate void CreditPointsCompletedEventHandler(object sender, CreditPointsCompletedEventArgs e);

    [GeneratedCode("wsdl", "4.0.30319.1")]
    public delegate void CreditPromoCompletedEventHandler(object sender, CreditPromoCompletedEventArgs e);

    [GeneratedCode("wsdl", "4.0.30319.1")]
    public delegate void GetAuthorizedAmountCompletedEventHandler(object sender, GetAuthorizedAmountCompletedEventArgs e);

    [GeneratedCode("wsdl", "4.0.30319.1")]
    public delegate void GetOpenAwardsbyListCompletedEventHandler(object sender, GetOpenAwardsbyListCompletedEventArgs e);

    [GeneratedCode("wsdl", "4.0.30319.1")]
    public delegate void GetPlayerAcctBalanceCompletedEventHandler(object sender, GetPlayerAcctBalanceCompletedEventArgs e);

    [GeneratedCode("wsdl", "4.0.30319.1")]
    public delegate void GetPlayerInfoCompletedEventHandler(object sender, GetPlayerInfoCompletedEventArgs e);

    [GeneratedCode("wsdl", "4.0.30319.1")]
    public delegate void GetPointsConvRateCompletedEventHandler(object sender, GetPointsConvRateCompletedEventArgs e);

    [GeneratedCode("wsdl", "4.0.30319.1")]
    public delegate void RedeemCompsCompletedEventHandler(object sender, RedeemCompsCompletedEventArgs e);

    [GeneratedCode("wsdl", "4.0.30319.1")]
    public delegate void RedeemCompsPosCompletedEventHandler(object sender, RedeemCompsPosCompletedEventArgs e);

    [GeneratedCode("wsdl", "4.0.30319.1")]
    public delegate void RedeemFreeParkingCompletedEventHandler(object sender, RedeemFreeParkingCompletedEventArgs e);

    [GeneratedCode("wsdl", "4.0.30319.1")]
    public delegate void RedeemPointPrizeCompletedEventHandler(object sender, RedeemPointPrizeCompletedEventArgs e);

    [GeneratedCode("wsdl", "4.0.30319.1")]
    public delegate void RedeemPromoCompletedEventHandler(object sender, RedeemPromoCompletedEventArgs e);

    [GeneratedCode("wsdl", "4.0.30319.1")]
    public delegate void RedeemPromoPrizeCompletedEventHandler(object sender, RedeemPromoPrizeCompletedEventArgs e);

    [GeneratedCode("wsdl", "4.0.30319.1")]
    public delegate void RedeemPromos2PosCompletedEventHandler(object sender, RedeemPromos2PosCompletedEventArgs e);

    [GeneratedCode("wsdl", "4.0.30319.1")]
    public delegate void RedeemPromosPosCompletedEventHandler(object sender, RedeemPromosPosCompletedEventArgs e);

    [Serializable, XmlType(Namespace="http://CMP10UGI.org/PlayerDemographInfo.xsd"), GeneratedCode("wsdl", "4.0.30319.1")]
    public enum ResponseType
    {
        None,
        Warning,
        ApplicationError,
        SystemError
    }

    [GeneratedCode("wsdl", "4.0.30319.1")]
    public delegate void SettleAwardCompletedEventHandler(object sender, SettleAwardCompletedEventArgs e);

    [GeneratedCode("wsdl", "4.0.30319.1")]
    public delegate void VoidAwardSettlementCompletedEventHandler(object sender, VoidAwardSettlementCompletedEventArgs e);

    [GeneratedCode("wsdl", "4.0.30319.1")]
    public delegate void VoidAwardsCompletedEventHandler(object sender, VoidAwardsCompletedEventArgs e);
}
