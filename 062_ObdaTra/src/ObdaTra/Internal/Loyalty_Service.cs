using System;
using ObdaTra.MemberLink_v14_5;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace ObdaTra.Internal
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.ExceptionServices;

    internal class ModuleInitializer
    {
        private static bool initialized;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void Initialize()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ModuleInitializer()
        {
        }
    }
}

namespace ObdaTra.Internal
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.ExceptionServices;

    internal class MetadataTokenResolver
    {
        internal static ModuleHandle Module = typeof(MetadataTokenResolver).Assembly.GetModules()[0].ModuleHandle;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static RuntimeTypeHandle GetTypeHandle(int token) => 
            Module.GetRuntimeTypeHandleFromMetadataToken(token);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static RuntimeFieldHandle GetFieldHandle(int token) => 
            Module.GetRuntimeFieldHandleFromMetadataToken(token);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MetadataTokenResolver()
        {
        }
    }
}

[Serializable, GeneratedCode("wsdl", "2.0.50727.42"), XmlType(Namespace="http://memberlink.ws.selvelix.com/")]
public enum accountStatus
{
    ACTIVE,
    BOTH,
    INACTIVE
}

[GeneratedCode("wsdl", "2.0.50727.42")]
public delegate void activateNewCardCompletedEventHandler(object sender, activateNewCardCompletedEventArgs e);

[GeneratedCode("wsdl", "2.0.50727.42")]
public delegate void addMemberProfileCompletedEventHandler(object sender, addMemberProfileCompletedEventArgs e);

[GeneratedCode("wsdl", "2.0.50727.42")]
public delegate void adjustCreditCompletedEventHandler(object sender, adjustCreditCompletedEventArgs e);

[GeneratedCode("wsdl", "2.0.50727.42")]
public delegate void assignForgottenCardCompletedEventHandler(object sender, assignForgottenCardCompletedEventArgs e);

[Serializable, XmlType(Namespace="http://memberlink.ws.selvelix.com/"), GeneratedCode("wsdl", "2.0.50727.42")]
public enum bonusPlanType
{
    UNKNOWN,
    ITEM,
    CURRENCY,
    POINT,
    VISIT,
    LOTTERY,
    GUEST,
    EMPLOYEE
}

[GeneratedCode("wsdl", "2.0.50727.42")]
public delegate void changeCardNumberCompletedEventHandler(object sender, changeCardNumberCompletedEventArgs e);

[GeneratedCode("wsdl", "2.0.50727.42")]
public delegate void checkNetworkCompletedEventHandler(object sender, checkNetworkCompletedEventArgs e);

[GeneratedCode("wsdl", "2.0.50727.42")]
public delegate void combineAccountCompletedEventHandler(object sender, combineAccountCompletedEventArgs e);

[GeneratedCode("wsdl", "2.0.50727.42")]
public delegate void combineAccountCountCompletedEventHandler(object sender, combineAccountCountCompletedEventArgs e);

[GeneratedCode("wsdl", "2.0.50727.42")]
public delegate void combineAccountGetChildrenCompletedEventHandler(object sender, combineAccountGetChildrenCompletedEventArgs e);

[GeneratedCode("wsdl", "2.0.50727.42")]
public delegate void combineAccountGetParentCompletedEventHandler(object sender, combineAccountGetParentCompletedEventArgs e);

[GeneratedCode("wsdl", "2.0.50727.42")]
public delegate void createNewCardCompletedEventHandler(object sender, createNewCardCompletedEventArgs e);

[GeneratedCode("wsdl", "2.0.50727.42")]
public delegate void deactivateNewCardCompletedEventHandler(object sender, deactivateNewCardCompletedEventArgs e);

[GeneratedCode("wsdl", "2.0.50727.42")]
public delegate void eMailExistsAllCompletedEventHandler(object sender, eMailExistsAllCompletedEventArgs e);

[GeneratedCode("wsdl", "2.0.50727.42")]
public delegate void eMailExistsCompletedEventHandler(object sender, eMailExistsCompletedEventArgs e);

[GeneratedCode("wsdl", "2.0.50727.42")]
public delegate void getBonusPlanHistoryCompletedEventHandler(object sender, getBonusPlanHistoryCompletedEventArgs e);

[GeneratedCode("wsdl", "2.0.50727.42")]
public delegate void getBonusPlanStandingsCompletedEventHandler(object sender, getBonusPlanStandingsCompletedEventArgs e);

[GeneratedCode("wsdl", "2.0.50727.42")]
public delegate void getCardBalanceCompletedEventHandler(object sender, getCardBalanceCompletedEventArgs e);

[GeneratedCode("wsdl", "2.0.50727.42")]
public delegate void getCardNumberByEmailCompletedEventHandler(object sender, getCardNumberByEmailCompletedEventArgs e);

[GeneratedCode("wsdl", "2.0.50727.42")]
public delegate void getCardNumberByPhoneCompletedEventHandler(object sender, getCardNumberByPhoneCompletedEventArgs e);

[GeneratedCode("wsdl", "2.0.50727.42")]
public delegate void getCardStatusCompletedEventHandler(object sender, getCardStatusCompletedEventArgs e);

[GeneratedCode("wsdl", "2.0.50727.42")]
public delegate void getCheckDetailCompletedEventHandler(object sender, getCheckDetailCompletedEventArgs e);

[GeneratedCode("wsdl", "2.0.50727.42")]
public delegate void getClaimCountCompletedEventHandler(object sender, getClaimCountCompletedEventArgs e);

[GeneratedCode("wsdl", "2.0.50727.42")]
public delegate void getCreateNewCardStatusCompletedEventHandler(object sender, getCreateNewCardStatusCompletedEventArgs e);

[GeneratedCode("wsdl", "2.0.50727.42")]
public delegate void getDeferRewardsSettingCompletedEventHandler(object sender, getDeferRewardsSettingCompletedEventArgs e);

[GeneratedCode("wsdl", "2.0.50727.42")]
public delegate void getDynamicCompBalanceCompletedEventHandler(object sender, getDynamicCompBalanceCompletedEventArgs e);

[GeneratedCode("wsdl", "2.0.50727.42")]
public delegate void getDynamicCompConfigCompletedEventHandler(object sender, getDynamicCompConfigCompletedEventArgs e);

[GeneratedCode("wsdl", "2.0.50727.42")]
public delegate void getMemberProfileCompletedEventHandler(object sender, getMemberProfileCompletedEventArgs e);

[GeneratedCode("wsdl", "2.0.50727.42")]
public delegate void getNewCardBatchIDCompletedEventHandler(object sender, getNewCardBatchIDCompletedEventArgs e);

[GeneratedCode("wsdl", "2.0.50727.42")]
public delegate void getNewCardListCompletedEventHandler(object sender, getNewCardListCompletedEventArgs e);

[GeneratedCode("wsdl", "2.0.50727.42")]
public delegate void getSVHistoryCompletedEventHandler(object sender, getSVHistoryCompletedEventArgs e);

[Serializable, XmlType(Namespace="http://memberlink.ws.selvelix.com/"), GeneratedCode("wsdl", "2.0.50727.42")]
public enum occasionType
{
    BIRTHDAY,
    ANNIVERSARY,
    ENROLLMENT_SIGNUP,
    REGISTRATION,
    PROFILE_UPDATE
}

[GeneratedCode("wsdl", "2.0.50727.42")]
public delegate void optInCompletedEventHandler(object sender, optInCompletedEventArgs e);

[GeneratedCode("wsdl", "2.0.50727.42")]
public delegate void optOutCompletedEventHandler(object sender, optOutCompletedEventArgs e);

[GeneratedCode("wsdl", "2.0.50727.42")]
public delegate void phoneNumberExistsAllCompletedEventHandler(object sender, phoneNumberExistsAllCompletedEventArgs e);

[GeneratedCode("wsdl", "2.0.50727.42")]
public delegate void phoneNumberExistsCompletedEventHandler(object sender, phoneNumberExistsCompletedEventArgs e);

[GeneratedCode("wsdl", "2.0.50727.42")]
public delegate void processCRequestCompletedEventHandler(object sender, processCRequestCompletedEventArgs e);

[GeneratedCode("wsdl", "2.0.50727.42")]
public delegate void processDynamicCompDepositCompletedEventHandler(object sender, processDynamicCompDepositCompletedEventArgs e);

[GeneratedCode("wsdl", "2.0.50727.42")]
public delegate void processERequestCompletedEventHandler(object sender, processERequestCompletedEventArgs e);

[GeneratedCode("wsdl", "2.0.50727.42")]
public delegate void processRequestCompletedEventHandler(object sender, processRequestCompletedEventArgs e);

[GeneratedCode("wsdl", "2.0.50727.42")]
public delegate void setDeferRewardsSettingCompletedEventHandler(object sender, setDeferRewardsSettingCompletedEventArgs e);

[GeneratedCode("wsdl", "2.0.50727.42")]
public delegate void unCombineAccountCompletedEventHandler(object sender, unCombineAccountCompletedEventArgs e);

[GeneratedCode("wsdl", "2.0.50727.42")]
public delegate void updateMemberProfileCompletedEventHandler(object sender, updateMemberProfileCompletedEventArgs e);

[GeneratedCode("wsdl", "2.0.50727.42")]
public delegate void validateEmailByPassCodeCompletedEventHandler(object sender, validateEmailByPassCodeCompletedEventArgs e);

[GeneratedCode("wsdl", "2.0.50727.42")]
public delegate void validatePassCodeCompletedEventHandler(object sender, validatePassCodeCompletedEventArgs e);

namespace ObdaTra
{
    using CookComputing.XmlRpc;
    using System;
    using System.Runtime.InteropServices;

    public interface ICommunicationHandler : IDisposable
    {
        bool Connect(string clientProvider, int timeout = -1);

        bool SendReceive(string requestMsg, ref string responseMsg, out string strError);

        bool Disconnect();

        bool HasBackup { get; }
    }

    public interface ITeamCardXmlRpcProxy : IXmlRpcProxy
    {
        [XmlRpcMethod("api.tcrc_checkCard")]
        TeamCardXmlRpcCheckCardResult CheckCard(string partnerUsername, string partnerPassword, string cardNumber);

        [XmlRpcMethod("api.tcrc_postMultipleTransactions")]
        TeamCardXmlRpcPostMultipleTransactionsResult PostMultipleTransactions(string partnerUsername, string partnerPassword, int originatorId, string departmentId, string[] transactionArray);
    }

    [ComVisible(false)]
    public enum LoyaltyRequestType
    {
        Assign,
        Process,
        Callback,
        Finalize,
        BalanceInquiry,
        LoyaltyActivation,
        VoidLoyalty,
        FilterAccount,
        MemberLookup
    }

    public static class TeamCardLoyaltyServiceSettingsKey
    {
        public const string DepartmentId = "DepartmentId";
        public const string OriginatorId = "OriginatorId";
        public const string Parameters = "WebServiceParameters";
    }
}
