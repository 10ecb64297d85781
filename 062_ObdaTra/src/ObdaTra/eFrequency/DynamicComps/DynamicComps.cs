/*
 * Remotable service object for dynamic comps. It reads each card series' comp configuration for
 * the store, deposits a comp amount onto a card and reads a card's comp balance. Each operation
 * builds a request from the store, company and credential values held by EnterpriseLoyaltyProxy,
 * calls the MemberLink web service and maps the reply to its own result types. Failures are logged
 * and reported as null or -1 instead of being thrown. Instances come from CreateObject, which
 * applies a license check and keeps one shared instance.
 */
using System;
using System.Runtime.InteropServices;
using TelteBex;
using SybeDorCommon;
using SybeDorServiceProxy;
using DaltaDex;
using ObdaTra.MemberLink_v14_5;

namespace ObdaTra.eFrequency.DynamicComps
{
    /// <remarks>
    /// A singleton-in-a-box. Always use the static CreateObject to get 
    /// an instance.
    /// </remarks>
    [ZallenixRemoteSingleton("DaltaDex.IDynamicCompInterface.rem",
        "TalleNoFreqLoyalty")]
    public class DynamicComps : MarshalByRefObject, SybeDorServiceBase,
        IDisposable, IDynamicCompInterface
    {
        /// <summary>
        /// A new Guid per instance, returned by Ping, so comparing Ping results shows whether the
        /// same instance is still answering.
        /// </summary>
        private Guid m_Cookie;
        private bool m_Disposed;
        /// <summary>
        /// Shared by every CreateObject call once it has been set.
        /// </summary>
        private static DynamicComps m_theInstance;

        // singleton :
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static public DynamicComps CreateObject()
        {
            if (m_theInstance == null)
            {
                // The instance is created when there is no license object, when the license is
                // inactive, or when its features include "DynamicComps". Otherwise the method
                // returns null, and each later call runs the check again.
                SybeDorPlugInLicenseCallback licenseCallback = ZallenixLoyaltyLicense.LicenseObject;
                if (licenseCallback == null ||
                    licenseCallback.IsLicenseActive() == false ||
                    LicenseUtils.Contains(licenseCallback.GetFeatures(), "DynamicComps") == true)
                {
                    m_theInstance = new DynamicComps();
                }
            }
            return m_theInstance;
        }

        // private constructor called only by CreateObject
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private DynamicComps()
        {
            // The cookie is assigned before logging, so a logging failure still leaves a usable
            // Ping value.
            m_Cookie = Guid.NewGuid();
            try
            {
                global::ObdaTra.LoyaltyLog.Writer.Write("DynamicComps created...");
            }
            catch (Exception)
            {
                // A failure in the first write is caught, and a second message is attempted
                // through the same writer.
                global::ObdaTra.LoyaltyLog.Writer.Write("DynamicComps creation failed...");
            }
        }

        /// <summary>
        /// Returning null from InitializeLifetimeService gives the remoted object an unlimited
        /// lease, so remoting does not release it while it sits idle.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override object InitializeLifetimeService() { return null; }

        /// <summary>
        /// This dispose function can be called remotely when it is time to decommission the object.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void Dispose(bool disposing)
        {
            // Only sets the flag, whatever the value of disposing.
            m_Disposed = true;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            Dispose(true);
            // Tells the runtime not to run a finalizer for this object after an explicit Dispose.
            GC.SuppressFinalize(this);
        }

        #region SybeDorCommon interface implementation

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Guid Ping()
        {
            return m_Cookie;
        }

        #endregion SybeDorCommon interface implementation

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DynamicCompConfig[] GetDynamicCompConfigForStore()
        {
            DynamicCompConfig[] configList = null;
            try
            {
                // Each request field calls EnterpriseLoyaltyProxy.GetInstance again instead of
                // holding one reference.
                global::ObdaTra.MemberLink_v14_5.MemberLinkWS memberLinkWS = Proxy.EnterpriseLoyaltyProxy.GetInstance().GetMemberLinkWebService();

                GetDynamicCompConfigRequest request = new global::ObdaTra.MemberLink_v14_5.GetDynamicCompConfigRequest
                {
                    storeID = Proxy.EnterpriseLoyaltyProxy.GetInstance().GetStoreID(),
                    companyID = Proxy.EnterpriseLoyaltyProxy.GetInstance().GetCompanyID(),
                    password = Proxy.EnterpriseLoyaltyProxy.GetInstance().GetPassword(),
                    userID = Proxy.EnterpriseLoyaltyProxy.GetInstance().GetUserID(),
                    requestTime = DateTime.Now
                };
                GetDynamicCompConfigResult result = memberLinkWS.getDynamicCompConfig(request);
                //
                // ASSUMPTION : in result there are cards from 0 to cardNumber in this tenant configuration
                //
                if (result.dynamicCards != null)
                {
                    // Produces one config per card entry, in the same order as the reply. A reply
                    // without dynamicCards leads to a null return with only a debug log.
                    int cardN = result.dynamicCards.Length;
                    configList = new DynamicCompConfig[cardN];
                    global::ObdaTra.LoyaltyLog.Writer.Write("GetDynamicCompConfigForStore num of CardSeries = {0}", cardN);
                    // loop on any configured cards / series
                    for (int i = 0; i < cardN; i++)
                    {
                        DynamicCards card = result.dynamicCards[i];

                        configList[i] = new DynamicCompConfig();

                        configList[i].CardSeries = card.cardSeries;

                        // A card whose compReasons is null is treated as having zero reasons.
                        // With zero reasons CompReasons is left unset.
                        int compReasonN = card.compReasons != null ? card.compReasons.Length : 0;
                        if (compReasonN > 0)
                        {
                            configList[i].CompReasons = new CompReason[compReasonN];
                            for (int radmax = 0; radmax < card.compReasons.Length; radmax++)
                            {
                                configList[i].CompReasons[radmax] = new CompReason();

                                configList[i].CompReasons[radmax].ActivationId = card.compReasons[radmax].activationId;
                                configList[i].CompReasons[radmax].ActivationReason = card.compReasons[radmax].activationReason;
                            }
                        }

                        // The maximums are converted from decimal to double. The Specified flags
                        // are copied with them so callers can tell a configured maximum from one
                        // the service left unset.
                        configList[i].MaxBalance = (double)card.maxBalance;
                        configList[i].MaxBalanceSpecified = card.maxBalanceSpecified;

                        configList[i].MaxPerTransaction = (double)card.maxPerTransaction;
                        configList[i].MaxPerTransactionSpecified = card.maxPerTransactionSpecified;
                    }
                }
                else
                {
                    global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.Debug,
                               "GetDynamicCompConfigForStore - result has not cards configured");
                }
            }
            catch (Exception exc)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("GetDynamicCompConfigForStore", exc,
                                    "GetDynamicCompConfigForStore", 151);
                // Any exception, including one thrown partway through filling the array, makes the
                // caller get null rather than a partial list.
                configList = null;
            }
            return configList;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DynamicCompProcessResult ProcessDynamicCompRequest(string cardNumber, int activationId, double amountToAdd)
        {
            // The balance and added amount start at -1, so any path that does not reach a
            // successful reply reports failure.
            DynamicCompProcessResult result = new DynamicCompProcessResult();
            try
            {
                result.CardNumber = cardNumber;
                result.CardBalance = -1;
                result.AmountAdded = -1;

                // Card numbers that are null, empty or at most 5 characters skip the service call
                // and return the -1 values.
                if (!String.IsNullOrEmpty(cardNumber) && cardNumber.Length > 5)
                {
                    // Only the first five characters of the card are logged, as the series.
                    global::ObdaTra.LoyaltyLog.Writer.Write("ProcessDynamicCompRequest called for series={0}, activationId={1}, amountToAdd={2}",
                                    cardNumber.Substring(0, 5), activationId, amountToAdd);
                    global::ObdaTra.MemberLink_v14_5.MemberLinkWS memberLinkWS = Proxy.EnterpriseLoyaltyProxy.GetInstance().GetMemberLinkWebService();

                    global::ObdaTra.MemberLink_v14_5.ProcessDynamicCompDepositRequest request = new global::ObdaTra.MemberLink_v14_5.ProcessDynamicCompDepositRequest
                    {
                        cardNumber = cardNumber,
                        activationID = activationId,
                        depositAmount = (decimal)amountToAdd,
                        depositAmountSpecified = true,
                        companyID = Proxy.EnterpriseLoyaltyProxy.GetInstance().GetCompanyID(),
                        password = Proxy.EnterpriseLoyaltyProxy.GetInstance().GetPassword(),
                        userID = Proxy.EnterpriseLoyaltyProxy.GetInstance().GetUserID(),
                        requestTime = DateTime.Now
                    };
                    global::ObdaTra.MemberLink_v14_5.ProcessDynamicCompDepositResult brilarexResult = memberLinkWS.processDynamicCompDeposit(request);
                    // An unset balance is treated as a failure: the status is logged and the -1
                    // values are kept.
                    if (!brilarexResult.dynamicCompBalanceSpecified)
                    {
                        global::ObdaTra.LoyaltyLog.Writer.Write("ProcessDynamicCompRequest returned error #{0}, desc={1}",
                                        brilarexResult.executionStatus, brilarexResult.executionStatusDescription);
                    }
                    else
                    {
                        // On success the card number is taken from the reply, replacing the one
                        // that was passed in.
                        result.CardNumber = brilarexResult.cardNumber;
                        result.CardBalance = (double)brilarexResult.dynamicCompBalance;
                        result.AmountAdded = (double)brilarexResult.depositAmount;
                    }
                }
            }
            catch (Exception exc)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("ProcessDynamicCompRequest", exc,
                                    "ProcessDynamicCompRequest", 203);
                // Restores the failure values so the caller sees -1 whatever stage the exception
                // came from.
                result.CardNumber = cardNumber;
                result.CardBalance = -1;
                result.AmountAdded = -1;
            }
            return result;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public double GetDynamicCompBalanceRequest(string cardNumber)
        {
            // Returns the reply's balance, and -1 when the service did not specify it or on any
            // exception, so a failure can be told apart from a zero balance.
            double result = 0.0;
            try
            {
                global::ObdaTra.LoyaltyLog.Writer.Write("GetDynamicCompBalanceRequest called");

                global::ObdaTra.MemberLink_v14_5.MemberLinkWS memberLinkWS = Proxy.EnterpriseLoyaltyProxy.GetInstance().GetMemberLinkWebService();

                global::ObdaTra.MemberLink_v14_5.GetDynamicCompBalanceRequest request = new global::ObdaTra.MemberLink_v14_5.GetDynamicCompBalanceRequest
                {
                    // Unlike ProcessDynamicCompRequest, the card number is sent without any length
                    // or null check.
                    cardNumber = cardNumber,
                    companyID = Proxy.EnterpriseLoyaltyProxy.GetInstance().GetCompanyID(),
                    password = Proxy.EnterpriseLoyaltyProxy.GetInstance().GetPassword(),
                    userID = Proxy.EnterpriseLoyaltyProxy.GetInstance().GetUserID(),
                    requestTime = DateTime.Now
                };
                global::ObdaTra.MemberLink_v14_5.GetDynamicCompBalanceResult brilarexResult = memberLinkWS.getDynamicCompBalance(request);
                result = brilarexResult.cardBalanceSpecified ? (double)brilarexResult.cardBalance : -1;
            }
            catch (Exception exc)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("GetDynamicCompBalanceRequest", exc,
                                    "GetDynamicCompBalanceRequest", 233);
                result = -1;
            }

            return result;
        }
    }
}
