/*
 * Wraps the MemberLink SOAP web service behind one lazily created instance of this class. The
 * private constructor reads the service address, credentials, ids and timeout from the TelteBex
 * settings, and GetInstance hands out that instance. Each operation builds a request stamped with
 * the configured ids and the local time, then calls GetMemberLinkWebService to reapply the URL,
 * username token and policy to the shared proxy before invoking one web method. The card and email
 * operations write a text dump of the result or exception into swCode; the bonus-plan and profile
 * operations map results into DaltaDex structures and a ZallenixLoyaltyResult, with
 * GetMemberInfoAndBonusPlan chaining the profile lookup and then the standings lookup.
 */
using System;
using System.Text;
using TelteBex;
using CookComputing.XmlRpc;
using System.Reflection;
using System.Collections.Generic;
using ObdaTra.MemberLink_v14_5;

namespace eFrequentShopperProvider
{
    /// <summary>
    /// Provides the interface for calling the eFreq Web Services
    /// Singleton object
    /// </summary>
    class EFreqWSLayer
    {
        // static instance variable
        private static EFreqWSLayer eFreqWSLayer;
        // string builder that contains data returned from call to the eFreq Web Service
        private readonly StringBuilder swCode;

        /// <summary>
        /// A single proxy object is shared by every operation. Each operation reassigns this field
        /// from GetMemberLinkWebService, which reconfigures and returns this same object, so the
        /// field always refers to one proxy for the life of the instance.
        /// </summary>
        private MemberLinkWS memberLinkWS;

        // globals

        private List<int> smartPlanIdsToHide = null;

        /// <summary>
        /// These backing fields for the properties below are filled once, in the constructor.
        /// Nothing else in this class writes them, though the public setters let callers change
        /// them; GetMemberLinkWebService reads URL, UserName and Password again on every call, so
        /// such changes reach the next request.
        /// </summary>
        private string userName;
        private string password;
        private string userID;
        private string companyID;
        private string url;
        private string locationID;
        private int requestTimeout;

        /// <summary>
        /// The service address and its credentials are the Efreq provider's (HostURL, web service
        /// user and password); the ids and the timeout are the Efreq client settings of the same names.
        /// </summary>
        private EFreqWSLayer()
        {
            swCode = new StringBuilder();
            memberLinkWS = new MemberLinkWS();
            // The provider lookup is guarded for null. When no "Efreq" provider is configured,
            // URL, UserName and Password keep their default null values, and the proxy is later
            // pointed at a null URL with a token built from null credentials.
            TelteBex.Config.Loyalty.LoyaltyProviderItem provider = TelteBex.AtgSettings.Instance.GetLoyaltyServiceProvider("Efreq");
            if (provider != null)
            {
                URL = provider.HostURL;
                UserName = provider.WebServiceUserName;
                Password = provider.WebServicePassWord;
            }
            // There is no null check on this lookup. If it returns null, the next line throws; the
            // exception leaves the constructor and is caught in GetInstance, which logs it and
            // returns null instead of an instance.
            AtgSetting client = TelteBex.AtgSettings.Instance.GetClientServiceProviderSetting("Efreq");
            UserID = client.GetStringValue("UserID", string.Empty);
            CompanyID = client.GetStringValue("CompanyID", string.Empty);
            LocationID = client.GetStringValue("LocationID", string.Empty);
            // The default of 120000 applies when the client settings have no RequestTimeout entry.
            // Missing string ids fall back to empty strings rather than null.
            RequestTimeout = client.GetIntValue("RequestTimeout", 120000);
        }

        // property get/set implementation

        /// <summary>
        /// Gets/Sets user name to make web service requests with
        /// </summary>
        public string UserName
        {
            get { return userName; }
            set { userName = value; }
        }

        /// <summary>
        /// Gets/Sets password to make web service requests with
        /// </summary>
        public string Password
        {
            get { return password; }
            set { password = value; }
        }

        /// <summary>
        /// Gets/Sets userID to make web service requests with
        /// </summary>
        public string UserID
        {
            get { return userID; }
            set { userID = value; }
        }

        /// <summary>
        /// Gets/Sets companyID to make web service requests with
        /// </summary>
        public string CompanyID
        {
            get { return companyID; }
            set { companyID = value; }
        }

        /// <summary>
        /// Gets/Sets URL to make requests to the eFreq Web Services
        /// </summary>
        public string URL
        {
            get { return url; }
            set { url = value; }
        }

        /// <summary>
        /// Gets/Sets locationID to make web service requests with
        /// </summary>
        public string LocationID
        {
            get { return locationID; }
            set { locationID = value; }
        }

        /// <summary>
        /// Gets/Sets requestTimeout used for making web service requests
        /// </summary>
        public int RequestTimeout
        {
            get { return requestTimeout; }
            set { requestTimeout = value; }
        }

        /// <summary>
        /// Provides access to the singeton object
        /// </summary>
        /// <returns></returns>
        public static EFreqWSLayer GetInstance()
        {
            global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.Debug, "eFreqWSLayer GetInstance called");
            // On the first call the field is null, so an instance is constructed and cached. Every
            // later call returns the cached object and skips the constructor, so settings are read
            // only once per process.
            if (eFreqWSLayer != null)
            {
                global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.Debug, "Returning static instance");
                return eFreqWSLayer;
            }

            try
            {
                // The field is assigned only after the constructor finishes. If the constructor
                // throws, the field stays null, so the next GetInstance call tries the
                // construction again rather than caching the failure.
                eFreqWSLayer = new EFreqWSLayer();
                global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.Debug, "Returning new instance");
                return eFreqWSLayer;
            }
            catch (System.Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("eFreqWSLayer GetInstance ->", e);
                global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.Debug, "Returning null instance");
                // A failed construction is reported only through the log, so callers must check
                // the return value for null before using it.
                return null;
            }
        }

        /// <summary>
        /// Configures web service for each call with proper credentials and URL of service
        /// </summary>
        /// <returns></returns>
        public MemberLinkWS GetMemberLinkWebService()
        {
            // This runs before every web call, so any change made to URL, UserName or Password
            // through the properties takes effect on the next operation without rebuilding the
            // proxy.
            memberLinkWS.Url = URL;

            // The WSE 3.0 username token carries UserName and Password, with
            // PasswordOption.SendPlainText placing the password in the token as given rather than
            // as a digest. The token is attached to requests through the policy built below.
            Microsoft.Web.Services3.Security.Tokens.UsernameToken CookiePopulator =
                new Microsoft.Web.Services3.Security.Tokens.UsernameToken(UserName, Password, Microsoft.Web.Services3.Security.Tokens.PasswordOption.SendPlainText);

            memberLinkWS.SetClientCredential<Microsoft.Web.Services3.Security.Tokens.UsernameToken>(CookiePopulator);

            Microsoft.Web.Services3.Design.UsernameOverTransportAssertion Cookie1 = new Microsoft.Web.Services3.Design.UsernameOverTransportAssertion();
            Microsoft.Web.Services3.Design.RequireActionHeaderAssertion Cookie2 = new Microsoft.Web.Services3.Design.RequireActionHeaderAssertion();
            // A fresh policy is built with an empty assertion array and then given two assertions.
            // UsernameOverTransportAssertion sends the client token set above, and
            // RequireActionHeaderAssertion adds the action header requirement. SetPolicy then
            // replaces whatever policy the proxy held from the previous call.
            Microsoft.Web.Services3.Design.Policy p = new Microsoft.Web.Services3.Design.Policy(new Microsoft.Web.Services3.Design.PolicyAssertion[0]);
            p.Assertions.Add(Cookie1);
            p.Assertions.Add(Cookie2);

            memberLinkWS.SetPolicy(p);

            // This returns the same object held in memberLinkWS, so the callers that assign the
            // result back to that field end up with the same proxy they already had.
            return memberLinkWS;
        }

        /// <summary>
        /// The result of the assignForgottenCard call is not returned to the caller. The outcome
        /// appears only as text in swCode: the result fields on success, or the exception details
        /// on failure.
        /// </summary>
        public void AssignForgottonCard(string cardNumberIn, string firstName)
        {
            try
            {
                AssignForgottenCardRequest request = new AssignForgottenCardRequest();
                request.cardNumber = cardNumberIn;
                request.claimID = firstName;
                request.companyID = LocationID;
                request.password = CompanyID;
                request.userID = UserID;
                // The request time is stamped with DateTime.Now, which is the local clock of this
                // machine, not UTC.
                request.requestTime = System.DateTime.Now;

                // =====================================================================
                // create the proxy for the web service
                memberLinkWS = GetMemberLinkWebService();

                // call to get result
                AssignForgottenCardResult result = memberLinkWS.assignForgottenCard(request);

                // The builder is cleared first so that after a successful call it holds only this
                // call's result.
                swCode.Remove(0, swCode.Length);
                // Each field is placed on its own CRLF-terminated line, with a blank line
                // separating the card part from the company, user and status part.
                swCode.Append("Card Number: ").Append(result.cardNumber)
                    .Append("\r\nClaim ID : ").Append(result.claimID)
                    .Append("\r\n\r\nCompany ID: ").Append(result.companyID)
                    .Append("\r\nUser ID: ").Append(result.userID)
                    .Append("\r\nExecution Status: ").Append(result.executionStatus)
                    .Append("\r\nExecution Status Description: ").Append(result.executionStatusDescription)
                    .Append("\r\nResponse Time: ").Append(result.responseTime);
            }
            catch (System.Exception exception)
            {
                // This guard keeps Remove from being called with a count of -1 on an empty
                // builder. Remove(0, -1) would throw ArgumentOutOfRangeException inside the catch
                // block.
                if (swCode.Length > 0)
                {
                    swCode.Remove(0, swCode.Length - 1);
                }
                // Three entries are appended: the full exception text, the inner exception, and
                // the message. When there is no inner exception, Append receives null and adds
                // nothing after its label.
                swCode.Append("exception=").Append(exception)
                    .Append("\r\nexception=").Append(exception.InnerException)
                    .Append("\r\nexception=").Append(exception.Message);
            }
        }

        /// <summary>
        /// Returns the service's EMailAddressExists flag. Any exception, including a network
        /// failure, a SOAP fault or a null result, yields false, so a false return does not tell a
        /// missing address apart from a failed call.
        /// </summary>
        public bool EmailExists(string cardNumber)
        {
            bool emailExists = false;

            try
            {
                eMailExistsRequest request = new eMailExistsRequest();
                request.eMailAddress = cardNumber;
                request.companyID = LocationID;
                request.password = CompanyID;
                request.userID = UserID;
                request.requestTime = System.DateTime.Now;

                // =====================================================================
                // create the proxy for the web service
                memberLinkWS = GetMemberLinkWebService();

                // call to get result
                EMailExistsResult result = memberLinkWS.eMailExists(request);
                // The flag is read before the text dump is built, so it reflects the service
                // answer even if formatting the dump fails.
                emailExists = result.EMailAddressExists;

                swCode.Remove(0, swCode.Length);
                swCode.Append("Email Address: ").Append(result.eMailAddress)
                    .Append("\r\nEmail Exists: ").Append(result.EMailAddressExists)
                    .Append("\r\n\r\nCompany ID: ").Append(result.companyID)
                    .Append("\r\nUser ID: ").Append(result.userID)
                    .Append("\r\nExecution Status: ").Append(result.executionStatus)
                    .Append("\r\nExecution Status Description: ").Append(result.executionStatusDescription)
                    .Append("\r\nResponse Time: ").Append(result.responseTime);
            }
            catch (System.Exception exception)
            {
                if (swCode.Length > 0)
                {
                    swCode.Remove(0, swCode.Length - 1);
                }
                swCode.Append("exception=").Append(exception)
                    .Append("\r\nexception=").Append(exception.InnerException)
                    .Append("\r\nexception=").Append(exception.Message);
                // The flag is reset here so that a failure after it was set from the result still
                // makes the method report false.
                emailExists = false;
            }
            return emailExists;
        }


        /// <summary>
        /// Like AssignForgottonCard, this method returns nothing. The balance and status reach only
        /// swCode, which holds either the formatted result or the exception details.
        /// </summary>
        public void GetCardBalance(string cardNumberIn)
        {
            try
            {
                GetCardBalanceRequest req = new GetCardBalanceRequest();
                req.cardNumber = cardNumberIn;
                req.companyID = LocationID;
                req.password = CompanyID;
                req.userID = UserID;
                req.requestTime = System.DateTime.Now;

                // =====================================================================
                // create the proxy for the web service
                memberLinkWS = GetMemberLinkWebService();

                // call to get result
                GetCardBalanceResult result = memberLinkWS.getCardBalance(req);

                swCode.Remove(0, swCode.Length);
                // The balance is appended through StringBuilder.Append for its own type, so it is
                // formatted by that overload's default rules.
                swCode.Append("Card Number: ").Append(result.cardNumber)
                    .Append("\r\nCard Balance: ").Append(result.cardBalance);
                swCode.Append("\r\n\r\nCompany ID: ").Append(result.companyID)
                    .Append("\r\nUser ID: ").Append(result.userID)
                    .Append("\r\nExecution Status: ").Append(result.executionStatus)
                    .Append("\r\nExecution Status Description: ").Append(result.executionStatusDescription)
                    .Append("\r\nResponse Time: ").Append(result.responseTime);
            }
            catch (System.Exception exception)
            {
                if (swCode.Length > 0)
                {
                    swCode.Remove(0, swCode.Length - 1);
                }
                swCode.Append("exception=").Append(exception)
                    .Append("\r\nexception=").Append(exception.InnerException)
                    .Append("\r\nexception=").Append(exception.Message);
            }
        }


        /// <summary>
        /// This method reports the card's existence, PIN requirement, profile, account and series
        /// flags only as text in swCode; the caller receives no value.
        /// </summary>
        public void GetCardStatus(string cardNumber)
        {
            try
            {
                GetCardStatusRequest request = new GetCardStatusRequest();
                request.cardNumber = cardNumber;
                request.companyID = LocationID;
                request.password = CompanyID;
                request.userID = UserID;
                request.requestTime = System.DateTime.Now;

                // =====================================================================
                // create the proxy for the web service
                memberLinkWS = GetMemberLinkWebService();

                // call to get result
                GetCardStatusResult result = memberLinkWS.getCardStatus(request);

                swCode.Remove(0, swCode.Length);
                // Each boolean flag is written with Append(bool), which produces "True" or
                // "False".
                swCode.Append("Card Number: ").Append(result.cardNumber)
                    .Append("\r\nCard Exists: ").Append(result.cardExists)
                    .Append("\r\nRequire Pin: ").Append(result.requirePin)
                    .Append("\r\nProfile Exists: ").Append(result.profileExists)
                    .Append("\r\nAccount Active: ").Append(result.accountActive)
                    .Append("\r\nSeries Active: ").Append(result.seriesActive);

                swCode.Append("\r\n\r\nCompany ID: ").Append(result.companyID)
                    .Append("\r\nUser ID: ").Append(result.userID)
                    .Append("\r\nExecution Status: ").Append(result.executionStatus)
                    .Append("\r\nExecution Status Description: ").Append(result.executionStatusDescription)
                    .Append("\r\nResponse Time: ").Append(result.responseTime);
            }
            catch (System.Exception exception)
            {
                if (swCode.Length > 0)
                {
                    swCode.Remove(0, swCode.Length - 1);
                }
                swCode.Append("exception=").Append(exception)
                    .Append("\r\nexception=").Append(exception.InnerException)
                    .Append("\r\nexception=").Append(exception.Message);
            }
        }

        /// <summary>
        /// Writes one log entry describing every bonus plan in a standings response.
        /// GetBonusPlanStandings calls it before mapping. Nothing is logged when bonusPlanStanding
        /// is null, and any exception during formatting, such as a null response, is swallowed, so
        /// the logging can never stop the standings call.
        /// </summary>
        private void DebugBonusPlanStandings(GetBonusPlanStandingsResult gbpsResp)
        {
            StringBuilder sb = new StringBuilder();
            try
            {
                if (gbpsResp.bonusPlanStanding != null)
                {
                    sb.Remove(0, sb.Length);
                    sb.Append("Card Number: ").Append(gbpsResp.cardNumber)
                        .Append("\r\nNumber of Bonus Plans: ").Append(gbpsResp.bonusPlanStanding.Length);

                    for (int i = 0; i < gbpsResp.bonusPlanStanding.Length; i++)
                    {
                        BonusPlanStanding bps = gbpsResp.bonusPlanStanding[i];
                        sb.Append("\r\n\r\nBonus Plan Name: ").Append(bps.BPName)
                            .Append("\r\nBonus Plan ID: ").Append(bps.BPID)
                            .Append("\r\nBonus Plan Status: ").Append(bps.BPStatus)
                            .Append("\r\nBonus Plan Type: ").Append(bps.BPType)
                            .Append("\r\nBonus Plan Credit: ").Append(bps.BPCredit);

                        // The *Specified flags follow the XmlSerializer convention for optional
                        // value-type elements: false means the element was absent from the
                        // response, and the date field then holds only a default value. The
                        // literal "null" is printed instead of that default.
                        if (bps.BPExpireDateSpecified)
                        {
                            sb.Append("\r\nBonus Plan Expire Date: ").Append(bps.BPExpireDate);
                        }
                        else
                        {
                            sb.Append("\r\nBonus Plan Expire Date: null");
                        }

                        sb.Append("\r\nBonus Plan Reward: ").Append(bps.BPReward);
                        sb.Append("\r\nBonus Plan Reward Threshold: ").Append(bps.BPRewardThreshold);

                        if (bps.BPRewardResetDateSpecified)
                        {
                            sb.Append("\r\nBonus Plan Reward Reset Date: ").Append(bps.BPRewardResetDate);
                        }
                        else
                        {
                            sb.Append("\r\nBonus Plan Reward Reset Date: null");
                        }

                        if (bps.BPMemberExpireDateSpecified)
                        {
                            sb.Append("\r\nBonus Plan Member Expire Date: ").Append(bps.BPMemberExpireDate);
                        }
                        else
                        {
                            sb.Append("\r\nBonus Plan Member Expire Date: null");
                        }

                        sb.Append("\r\nNext Birthday Reward: ").Append(bps.nextBirthdayReward);
                        // output for queued rewards
                        if (bps.queuedReward != null)
                        {
                            // Rewards are numbered from 1 using j+1. For example, the second
                            // queued reward produces lines such as "Queued Rewards2 Tier Name:
                            // ...". Each reward block ends with an arrow marker and a newline.
                            sb.Append("\r\nQueued Rewards: ").Append(bps.queuedReward.Length);

                            for (int j = 0; j < bps.queuedReward.Length; j++)
                            {
                                QueuedReward qr = bps.queuedReward[j];
                                sb.Append("\r\nQueued Rewards" + (j + 1) + " Tier Name: ").Append(qr.tierName)
                                    .Append("\r\nQueued Rewards" + (j + 1) + " Tier ID: ").Append(qr.tierID)
                                    .Append("\r\nQueued Rewards" + (j + 1) + " Program ID: ").Append(qr.rewardProgramID)
                                    .Append(" <======================")
                                    .AppendLine();
                            }
                        }
                        else
                        {
                            sb.Append("\r\nQueued Rewards=null");
                        }

                        // output for smart bonus plan rewards
                        if (bps.availableSmartReward != null)
                        {
                            sb.Append("\r\nSmart Rewards: ").Append(bps.availableSmartReward.Length);

                            for (int j = 0; j < bps.availableSmartReward.Length; j++)
                            {
                                availableSmartReward ar = bps.availableSmartReward[j];
                                sb.Append("\r\nSmart Rewards" + (j + 1) + " Reward Program ID: ").Append(ar.rewardProgramId)
                                    .Append("\r\nSmart Rewards" + (j + 1) + " Tier Name: ").Append(ar.tierName)
                                    .Append("\r\nSmart Rewards" + (j + 1) + " Tier ID: ").Append(ar.tierId)
                                    .Append("\r\nSmart Rewards" + (j + 1) + " Create Date: ").Append(ar.createDate)
                                    .Append("\r\nSmart Rewards" + (j + 1) + " Eligible Date: ").Append(ar.eligibleDate)
                                    .Append(" <======================")
                                    .AppendLine();
                            }
                        }

                    }
                    // The whole response is written as a single log entry after all plans have
                    // been appended.
                    global::ObdaTra.LoyaltyLog.Writer.Write(sb.ToString());
                }

            }
            catch (System.Exception)
            {
                //Do nothing
            }
        }

        /// <summary>
        /// Builds the list of smart bonus plan ids that are hidden when they have no available
        /// rewards. The list is filled only when HideSmartPlanIfNoReward is true, which is also its
        /// default; otherwise the list stays empty and no plan is hidden.
        /// </summary>
        private static List<int> GetListOfIdsToHide()
        {
            List<int> idsToHide = new List<int>();

            try
            {
                AtgSetting efreqSetting = TelteBex.AtgSettings.Instance.GetClientServiceProviderSetting("Efreq");
                bool hideSmartPlanIfNoReward = efreqSetting.GetBoolValue("HideSmartPlanIfNoReward", true);

                global::ObdaTra.LoyaltyLog.Writer.Write("BonusPlan GetListOfIdsToHide hideSmartPlanIfNoReward ={0}", hideSmartPlanIfNoReward);

                if (hideSmartPlanIfNoReward)
                {    //Get list of Bonusplan ids to check
                    string smartBonusPlanIdsString = efreqSetting.GetStringValue("SmartPlanIDsToHide", "");

                    global::ObdaTra.LoyaltyLog.Writer.Write("GetListOfIdsToHide ids are: {0}", smartBonusPlanIdsString);

                    // The setting is split on spaces and commas, with empty entries dropped. For
                    // example, "12, 15,,x 20" splits into "12", "15", "x" and "20". The "x" entry
                    // fails TryParse and is skipped, giving [12, 15, 20]. Duplicate ids are kept.
                    string[] smartIdStringArray = smartBonusPlanIdsString.Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);

                    int planId;
                    foreach (string strId in smartIdStringArray)
                    {
                        if (int.TryParse(strId, out planId))
                        {
                            idsToHide.Add(planId);
                        }
                    }
                }
                else
                {
                    global::ObdaTra.LoyaltyLog.Writer.Write("Will not be hiding smart plans if no rewards exist.");
                }
            }
            catch (Exception ex)
            {
                // If reading the settings fails, the ids parsed so far, possibly none, are
                // returned. Because the caller caches this non-null list, the settings are not
                // read again after such a failure.
                global::ObdaTra.LoyaltyLog.Writer.WriteException("GetListOfIdsToHide", ex);
            }

            return idsToHide;
        }

        /// <summary>
        /// A linear search that returns false exactly when the id appears in smartPlanIdsToHide. It
        /// requires that list to be non-null, which GetBonusPlanStandings ensures before calling
        /// it. An empty list shows every plan.
        /// </summary>
        private bool ShowBonusPlan(int id)
        {
            foreach (int i in smartPlanIdsToHide)
            {
                if (id == i)
                {
                    return false;
                }
            }

            return true;
        }


        /// <summary>
        /// Gets bonus plan information for this user 
        /// </summary>
        /// <param name="cardNumber"></param>
        /// <param name="bonusPlanInfoReturned"></param>
        /// <returns></returns>
        public DaltaDex.ZallenixLoyaltyResult GetBonusPlanStandings(string cardNumber, out DaltaDex.BonusPlanInfo[] bonusPlanInfoReturned)
        {
            // Returns a success result whenever the service supplies a standings array, even if
            // the mapped array comes back null. A failure result is returned only when the
            // response has no standings array or an exception is thrown.
            global::ObdaTra.LoyaltyLog.Writer.Write("GetBonusPlanStandings {0}", cardNumber);

            // The result starts as success with code 0. It is replaced only by the
            // missing-standings branch or by the catch block.
            DaltaDex.ZallenixLoyaltyResult atgLoyaltyResult = new DaltaDex.ZallenixLoyaltyResult(0, "Success", false, DaltaDex.TransactionType.None);

            try
            {
                // The out value is set at the start, so it stays null when the response has no
                // plans or when every plan is filtered out.
                bonusPlanInfoReturned = null;

                // =====================================================================
                // create the request
                GetBonusPlanStandingsRequest request = new GetBonusPlanStandingsRequest();
                request.cardNumber = cardNumber;
                request.companyID = LocationID;
                request.password = CompanyID;
                request.userID = UserID;
                request.requestTime = System.DateTime.Now;

                //Figure out which smart plan ids are to be hidden
                if (smartPlanIdsToHide == null)
                {
                    // The hide list is read from settings on the first call only and then kept in
                    // the field for the life of the instance. Since the instance is cached by
                    // GetInstance, settings changes made later are not picked up.
                    smartPlanIdsToHide = GetListOfIdsToHide();
                }

                // =====================================================================
                // create the proxy for the web service
                memberLinkWS = GetMemberLinkWebService();

                // call to get result
                GetBonusPlanStandingsResult response = memberLinkWS.getBonusPlanStandings(request);

                // The response is logged before it is mapped. DebugBonusPlanStandings swallows its
                // own exceptions, so a problem while logging does not abort the mapping.
                DebugBonusPlanStandings(response);

                // A missing standings array is treated as a service failure, and the execution
                // status and its description are logged.
                if (response.bonusPlanStanding != null)
                {
                    //We have the data, load it into our own structures
                    List<DaltaDex.BonusPlanInfo> bonusPlanList = new List<DaltaDex.BonusPlanInfo>();

                    global::ObdaTra.LoyaltyLog.Writer.Write("_____ Looking at All BonusPlans _____");

                    for (int i = 0; i < response.bonusPlanStanding.Length; i++)
                    {
                        BonusPlanStanding bps = response.bonusPlanStanding[i];

                        //Check whether the bonus plan type is SMART, ignoring case
                        string bonusPlanType = bps.BPType ?? "";
                        // The comparison uses ignoreCase set to true, so "smart", "Smart" and
                        // "SMART" all match. A null BPType has already become "" and is treated as
                        // a non-smart plan.
                        bool isSmartPlan = (string.Compare(bonusPlanType, "SMART", true) == 0);

                        // tell AtgLoyalty datastructures about this bonus plan
                        DaltaDex.BonusPlanInfo bonusPlanInfo = new DaltaDex.BonusPlanInfo();
                        bonusPlanInfo.Name = bps.BPName;
                        bonusPlanInfo.CurrentBalance = bps.BPCredit;
                        bonusPlanInfo.NextReward = bps.BPReward;
                        bonusPlanInfo.NextRewardThreshold = bps.BPRewardThreshold;

                        // Smart plans take their reward names from availableSmartReward, while
                        // other plans take them from queuedReward. In both cases only each tier
                        // name is copied into QueuedRewards.
                        if (isSmartPlan)
                        {
                            // A smart plan with a non-null reward array is always shown, whatever
                            // the hide list says. This includes a non-null but empty array.
                            if (bps.availableSmartReward != null)
                            {
                                bonusPlanInfo.QueuedRewards = new DaltaDex.QueuedRewardInfo[bps.availableSmartReward.Length];

                                for (int j = 0; j < bps.availableSmartReward.Length; j++)
                                {
                                    bonusPlanInfo.QueuedRewards[j] = new DaltaDex.QueuedRewardInfo();
                                    bonusPlanInfo.QueuedRewards[j].RewardName = bps.availableSmartReward[j].tierName;
                                }
                                global::ObdaTra.LoyaltyLog.Writer.Write("------> SmartBonusPlan ID:{0} Name:{1}", bps.BPID, bps.BPName);
                                bonusPlanList.Add(bonusPlanInfo);
                            }
                            else
                            {
                                // A smart plan with no available rewards is dropped only when its
                                // BPID is on the hide list. For example, with a list of [12, 15],
                                // plan 15 is hidden, while plan 20 is added with QueuedRewards
                                // left unset.
                                bool showBonusPlan = ShowBonusPlan(response.bonusPlanStanding[i].BPID);
                                if (showBonusPlan)
                                {
                                    global::ObdaTra.LoyaltyLog.Writer.Write("SmartBonusPlan {0}  type {1} has no queued rewards -- but showing anyway", bps.BPID, bonusPlanType);
                                    bonusPlanList.Add(bonusPlanInfo);
                                }
                                else
                                {
                                    global::ObdaTra.LoyaltyLog.Writer.Write("Hiding Smart BonusPlan {0} {1} type {2} since there are no queued rewards. ", bps.BPID, bps.BPName, bonusPlanType);
                                }
                            }
                        }
                        else
                        {
                            // Non-smart plans are always added. When their queuedReward array is
                            // null, QueuedRewards is left unset.
                            if (bps.queuedReward != null)
                            {
                                bonusPlanInfo.QueuedRewards = new DaltaDex.QueuedRewardInfo[bps.queuedReward.Length];

                                for (int j = 0; j < bps.queuedReward.Length; j++)
                                {
                                    bonusPlanInfo.QueuedRewards[j] = new DaltaDex.QueuedRewardInfo();
                                    bonusPlanInfo.QueuedRewards[j].RewardName = bps.queuedReward[j].tierName;
                                }
                                global::ObdaTra.LoyaltyLog.Writer.Write("------> BonusPlan {2} ID:{0} Name:{1} has rewards", bps.BPID, bps.BPName, bonusPlanType);
                            }
                            else
                            {
                                global::ObdaTra.LoyaltyLog.Writer.Write("BonusPlan {2} ID:{0} Name:{1} has no rewards", bps.BPID, bps.BPName, bonusPlanType);
                            }

                            bonusPlanList.Add(bonusPlanInfo);
                        }

                    }

                    // our bonusPlan list is in, copy it to array
                    if (bonusPlanList.Count > 0)
                    {
                        bonusPlanInfoReturned = new DaltaDex.BonusPlanInfo[bonusPlanList.Count];
                        for (int i = 0; i < bonusPlanList.Count; i++)
                        {
                            // Each entry of the returned array is built through the BonusPlanInfo
                            // constructor that takes an existing BonusPlanInfo from the list.
                            bonusPlanInfoReturned[i] = new DaltaDex.BonusPlanInfo(bonusPlanList[i]);
                        }

                        bonusPlanList.Clear();
                        bonusPlanList = null;
                    }
                }
                else
                {
                    global::ObdaTra.LoyaltyLog.Writer.Write("Error.getBonusPlanStandings returning {0}:{1}", response.executionStatus, response.executionStatusDescription);
                    // Code -1 is returned with the error flag set to true.
                    atgLoyaltyResult = new DaltaDex.ZallenixLoyaltyResult(-1, "Couldn't get Bonus plan details", true, DaltaDex.TransactionType.None);
                    bonusPlanInfoReturned = null;
                }
            }
            catch (System.Exception exception)
            {
                // The exception is turned into a result through the ZallenixLoyaltyResult
                // constructor that takes an exception, and the out array is left null.
                atgLoyaltyResult = new DaltaDex.ZallenixLoyaltyResult(exception);
                bonusPlanInfoReturned = null;
            }
            return atgLoyaltyResult;
        }

        /// <summary>
        /// Get member profile for cardNumber entered
        /// </summary>
        /// <param name="cardNumberIn"></param>
        /// <param name="memberInfoResult"></param>
        /// <returns></returns>
        /// 
        public DaltaDex.ZallenixLoyaltyResult GetMemberProfile(string cardNumberIn, out GetMemberProfileResult memberInfoResult)
        {
            // this is to limit output from this routine when info is to come from the magstripe
            if (cardNumberIn != "")
            {
                // Only card numbers that differ from "" reach the service. A null card number also
                // passes that test, since null is not equal to "".
                try
                {
                    // =====================================================================
                    // create the request
                    GetMemberProfileRequest request = new GetMemberProfileRequest();
                    request.cardNumber = cardNumberIn;
                    request.companyID = LocationID;
                    request.password = CompanyID;
                    request.userID = UserID;
                    request.requestTime = System.DateTime.Now;


                    // =====================================================================
                    // create the proxy for the web service
                    memberLinkWS = GetMemberLinkWebService();

                    // call to get result
                    memberInfoResult = memberLinkWS.getMemberProfile(request);

                    // A null result falls through to the generic -1 failure at the end of the
                    // method.
                    if (memberInfoResult != null)
                    {
                        global::ObdaTra.LoyaltyLog.Writer.Write("GetMemberProfile for card={0} returned executionStatus={1} and executionStatusDescription={2}", cardNumberIn, memberInfoResult.executionStatus, memberInfoResult.executionStatusDescription);

                        // Success requires both an execution status of 0 and a non-null profile.
                        if (memberInfoResult.executionStatus == 0 && memberInfoResult.profile != null)
                        {
                            return new DaltaDex.ZallenixLoyaltyResult(0, "Success", false, DaltaDex.TransactionType.None);
                        }
                        // A status above 1 returns -3, which GetMemberInfoAndBonusPlan checks for
                        // explicitly. A status of 1, a negative status, or a status of 0 with no
                        // profile falls through to the -1 result below, and the service's result
                        // is discarded.
                        if (memberInfoResult.executionStatus > 1)
                        {
                            //System failure
                            return new DaltaDex.ZallenixLoyaltyResult(-3, "System Failure", true, DaltaDex.TransactionType.None);
                        }
                    }
                }
                catch (System.Exception exception)
                {
                    // An exception is logged and then also ends in the -1 result below.
                    global::ObdaTra.LoyaltyLog.Writer.WriteException("GetMemberProfile", exception);
                }
            }
            else
            {
                global::ObdaTra.LoyaltyLog.Writer.Write("GetMemberProfile no cardNumber");
            }

            // Every failure path reaches this point with the out value set to null, so a caller
            // sees only the code and message, never the service status.
            memberInfoResult = null;
            return new DaltaDex.ZallenixLoyaltyResult(-1, "Couldn't get member info", true, DaltaDex.TransactionType.None);
        }

        /// <summary>
        /// Get the Member Info that is passed into the transaction
        /// </summary>
        /// <param name="cardNumber"></param>
        /// <param name="memberInfo"></param>
        /// <returns></returns>
        public DaltaDex.ZallenixLoyaltyResult GetMemberInfoAndBonusPlan(string cardNumber, out DaltaDex.MemberInfo memberInfo)
        {
            // Fills a MemberInfo by first looking up the member profile and, only when that
            // succeeds, the bonus plan standings for the same card number.
            global::ObdaTra.LoyaltyLog.Writer.Write("GetMemberInfoAndBonusPlan cardNumber={0}", cardNumber);

            DaltaDex.ZallenixLoyaltyResult atgLoyaltyResult = new DaltaDex.ZallenixLoyaltyResult(0, "Success", false, DaltaDex.TransactionType.None);

            try
            {
                // create member Info structure
                memberInfo = new DaltaDex.MemberInfo();

                //This will get us the basic default member profile information back to memberProfile
                GetMemberProfileResult memberProfile = null;
                atgLoyaltyResult = GetMemberProfile(cardNumber, out memberProfile);

                // A -3 result from GetMemberProfile means the service reported a status above 1.
                // The placeholder gets account "0", empty email, the "Not " and " Available "
                // names, and ProfileExists set to false, and the -3 result is passed back
                // unchanged.
                if (atgLoyaltyResult.Code == -3)
                {
                    global::ObdaTra.LoyaltyLog.Writer.Write("eFreqTransaction.GetMemberInfoAndBonusPlan -> GetMemberProfile returned system failure");
                    memberInfo.AccountNumber = "0";
                    memberInfo.CardNumber = cardNumber;
                    memberInfo.eMailAddress = "";
                    memberInfo.FirstName = "Not ";
                    memberInfo.LastName = " Available ";
                    memberInfo.ProfileExists = false;

                    return atgLoyaltyResult;
                }

                // Every failure that GetMemberProfile returns leaves the profile null, so this
                // branch handles its -1 results with the same placeholder and passes that result
                // back.
                if (atgLoyaltyResult.Code != 0 && memberProfile == null)
                {
                    global::ObdaTra.LoyaltyLog.Writer.Write("eFreqTransaction.GetMemberInfoAndBonusPlan -> GetMemberProfile returned null profile");
                    memberInfo.AccountNumber = "0";
                    memberInfo.CardNumber = cardNumber;
                    memberInfo.eMailAddress = "";
                    memberInfo.FirstName = "Not ";
                    memberInfo.LastName = " Available ";
                    memberInfo.ProfileExists = false;

                    return atgLoyaltyResult;

                }

                // Fill in MemberProfile specific information
                memberInfo.AccountNumber = Convert.ToString(memberProfile.profile.memberAccountId);
                memberInfo.CardNumber = cardNumber;
                memberInfo.eMailAddress = memberProfile.profile.emailAddress;
                memberInfo.FirstName = memberProfile.profile.firstName;
                memberInfo.LastName = memberProfile.profile.lastName;
                memberInfo.ProfileExists = memberProfile.profile.profileExists;

                // Fill in bonus Plan Standing specific information
                DaltaDex.ZallenixLoyaltyResult res = GetBonusPlanStandings(cardNumber, out memberInfo.BonusPlan);

                // A null plan array with code 0 occurs when the response has no plans or every
                // smart plan was hidden. That case and any negative code are both logged here.
                if (memberInfo.BonusPlan == null || res.Code < 0)
                {
                    global::ObdaTra.LoyaltyLog.Writer.Write("eFreqTransaction.GetMemberInfo -> GetBonusPlanStanding returned null bonusplan with error code {0}", res.Code);

                    if (res.Code == -3)
                    {
                        atgLoyaltyResult.Message = "Web service failure";
                    }
                    else
                    {
                        atgLoyaltyResult.Message = "Bonus plan not available";
                    }

                    atgLoyaltyResult.Code = res.Code;
                }
                // Once the profile lookup has succeeded, the caller receives the standings result.
                return res;
            }
            catch (System.Exception exception)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("GetMemberInfoAndBonusPlan", exception);
                // error getting message, delete structures.
                memberInfo = null;
                // On an exception the member info is discarded and a result with code -1 is
                // returned, with false passed as the third argument.
                return new DaltaDex.ZallenixLoyaltyResult(-1, "Bonus plan and member profile not available", false, DaltaDex.TransactionType.None);
            }
        }

        /// <summary>
        /// Tests the web service connection
        /// </summary>
        /// <returns></returns>
        public bool TestWebServiceConnection()
        {
            try
            {
                global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.Debug, "TestWebServiceConnection called");

                // The checkNetwork request sets no ids or request time. Only the credentials and
                // policy applied to the proxy by GetMemberLinkWebService accompany it.
                CheckNetworkRequest request = new CheckNetworkRequest();

                // =====================================================================
                // create the proxy for the web service
                memberLinkWS = GetMemberLinkWebService();

                // call to get result
                CheckNetworkResult checkNetworkResult = memberLinkWS.checkNetwork(request);

                // The test passes only when executionStatus is 0. Any other status returns false
                // without an exception being thrown.
                bool retVal = (checkNetworkResult.executionStatus == 0);

                global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.Debug, "TestWebServiceConnection returning {0}", retVal.ToString());

                return retVal;
            }
            catch (System.Exception exception)
            {
                // An exception is logged and falls through to the final false, so a false return
                // covers both an unreachable service and a non-zero status.
                global::ObdaTra.LoyaltyLog.Writer.WriteException("TestWebServiceConnection -> ", exception);
            }
            global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.Debug, "TestWebServiceConnection returning false");
            return false;
        }
    }
}
