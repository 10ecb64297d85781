/*
 * Handles loyalty-card requests for one terminal: assigning a card to a check, looking up members,
 * removing a card, and reporting a card's status or the card on a check. Most requests do not
 * return a value; they report by raising LoyaltyOperationResultEvent with the caller's request id,
 * carrying either data or a failure reason. CreateObject builds each instance and registers a REST
 * handler for it on a static REST server, which the first call creates and starts. Remoting is
 * started and stopped on background threads that share one lock and one static flag, so channels
 * are created at most once while the flag is set. Removing a card voids the loyalty transaction
 * when the loyalty server is online; when it is offline, the transaction is marked for deletion
 * and serialized to an XML file on disk.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Channels;
using System.Security;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using AlohaFOHLib;
using TelteBex;
using TelteBex.LoyaltyCardTransform;
using SyveTix.Http;
using SyveTix.REST;
using DaltaDex;
using SybeDorCommon;

namespace BraviRel.ClientIntegration
{
    public partial class LoyaltyClientIntegration : MarshalByRefObject, ILoyaltyClientIntegration, SybeDorServiceBase
    {
        #region Event Support BraviRel::ClientIntegration::LoyaltyClientIntegration

        /// <summary>
        /// Raised with the request id to report the outcome of AssignCard,
        /// AssignCardEnterpriseLoyalty, AssignMagCard, PerformLookUp and DeleteCard; a
        /// LoyaltyResult carries either data or a failureReason, plus the exception when one was
        /// caught.
        /// </summary>
        public event LoyaltyOperationResult LoyaltyOperationResultEvent;
        public event OpenUrlDelegate OpenUrlEvent;
        public event RefreshCheckDelegate RefreshCheckEvent;

        #endregion

        #region private data BraviRel::ClientIntegration::LoyaltyClientIntegration

        /// <summary>
        /// Shared by all instances: the first CreateObject call creates and starts it, and each
        /// later call only registers its own handler on the running server.
        /// </summary>
        private static AtgRestServer s_RESTServer;

        #endregion

        #region public properties BraviRel::ClientIntegration::LoyaltyClientIntegration

        /// <summary>
        /// Returns whatever CreateObject stored last; the slot holds a single handler, so each new
        /// instance replaces the one returned here.
        /// </summary>
        internal static LoyaltyRestHost.LoyaltyIntegrationRestBuilder GetRouterHandler() => ms_RESTLoyaltyHandler;

        private static void SetRouterHandler(LoyaltyRestHost.LoyaltyIntegrationRestBuilder value) => ms_RESTLoyaltyHandler = value;

        /// <summary>
        /// Creates the log writer on first read and caches it in ms_debout; assigning a writer
        /// replaces the cached one.
        /// </summary>
        public static ILogWriter Debout
        {
            get
            {
                if (ms_debout is null)
                    ms_debout = DeboutWriter.ProvideLogWriter("BraviRel", "DEBOUT.BraviRel");
                return ms_debout;
            }
            set => ms_debout = value;
        }

        #endregion

        #region public methods BraviRel::ClientIntegration::LoyaltyClientIntegration

        /// <summary>Serves the loyalty requests of one terminal (termNum); each instance has its own handle.</summary>
        private LoyaltyClientIntegration(int termNum, LoyaltyCardTransform cardTransform, AtgSetting appSetting)
        {
            m_ServedLoc = termNum;
            m_CardTransform = cardTransform;
            m_AtgSetting = appSetting;
            // Ping returns this value, so a remote caller can compare handles to tell whether it
            // is still talking to the same instance.
            m_handle = Guid.NewGuid();
        }

        /// <summary>
        /// The constructor is private, so instances are built here; the object initializer sets the
        /// FOH object and cashier activity that every request method depends on.
        /// </summary>
        public static LoyaltyClientIntegration CreateObject(ICashierActivity cashAct, IAlohaFOHObject alohaFohObj, int termNum,
                                                            LoyaltyCardTransform cardTransform, AtgSetting appSetting)
        {
            LoyaltyClientIntegration loyaltyClientIntegration;

            Debout.Write("LoyaltyClientIntegration.CreateObject");
            loyaltyClientIntegration = new LoyaltyClientIntegration(termNum, cardTransform, appSetting)
            {
                m_alohaFohObj = alohaFohObj,
                m_CashAct = cashAct
            };

            HttpProducerFactory httpProducerFactory = new HttpProducerFactory(Debout);
            // Each call builds a new router bound to this instance, with the terminal number as a
            // string (terminal 3 becomes "3"), and stores it in the static slot before it is
            // registered.
            SetRouterHandler(new LoyaltyRestHost.LoyaltyIntegrationRestBuilder(httpProducerFactory, loyaltyClientIntegration, termNum.ToString()));

            bool startServer = false;

            // Only the call that finds no server creates one; startServer records that, so Start
            // runs just once, after the first handler has been registered.
            if (s_RESTServer is null)
            {
                startServer = true;
                s_RESTServer = AtgRestServer.Initialize(ZallenixRestServerLocation.AlohaTransport);
            }

            // On the first call the handler is registered before Start; on later calls it is added
            // to a server that is already running.
            s_RESTServer.RegisterHandler(GetRouterHandler());

            if (startServer)
                s_RESTServer.Start();

            return loyaltyClientIntegration;
        }

        /// <summary>
        /// Returning null gives this remoted object an infinite lease, so .NET Remoting does not
        /// disconnect it after a period of inactivity.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        public Guid Ping()
        {
            return m_handle;
        }

        /// <summary>
        /// Delegates to AssignCardEnterpriseLoyalty with an empty mag card and redeem set to true;
        /// the entries list is only passed through for logging.
        /// </summary>
        public void AssignCard(string reqId, int checkId, string cardNumber, int employeeId, LoyaltyManagerOverride managerOverride,
                               IList<int> entries)
        {
            AssignCardEnterpriseLoyalty(reqId, checkId, cardNumber, string.Empty, employeeId, managerOverride, entries, true);
        }

        /// <summary>
        /// Runs the full assignment path: reject a check that already has a card, reject when
        /// offline, fix the card length, build RequiredData, get or create the transaction, fill in
        /// check details, send the assign message and wait, then put the card on the check; exactly
        /// one result event is raised on every path.
        /// </summary>
        public void AssignCardEnterpriseLoyalty(string reqId, int checkId, string cardNumber, string magCard, int employeeId,
                                                LoyaltyManagerOverride managerOverride, IList<int> entries, bool redeem)
        {
            // Starts as a success result so the catch block always has an object to set an error
            // code and messages on.
            ZallenixLoyaltyResult result = new ZallenixLoyaltyResult(0, "Success", false);
            ;

            try
            {
                // The card number is masked before it is written to the log.
                Debout.WriteFunctionStart(nameof(AssignCardEnterpriseLoyalty), reqId, checkId, cardNumber.MaskCreditCardNumber(),
                                          employeeId, managerOverride, entries, redeem);

                int iErrorNumber = 0;
                int iMessageNumber = 0;
                // This flag is never changed, so UserInterfaceAllowed is always stored as false on
                // the transaction below.
                bool fUserInterfaceAllowed = false;

                // A non-empty account number means a loyalty card is already on this check; the
                // request fails, naming that card and the check's human-readable id, and nothing
                // on the check is changed.
                string accountNumber = m_alohaFohObj.GetAccountNumberFromCheck(m_ServedLoc, checkId, employeeId);

                if (!string.IsNullOrEmpty(accountNumber))
                {
                    string humanReadableId = Convert.ToString(Utils.GetHumanReadableId(checkId));

                    LoyaltyOperationResultEvent(reqId, new LoyaltyResult
                    {
                        failureReason = $"The Loyalty card {accountNumber} is currently assigned to the check {humanReadableId}"
                    });
                    return;
                }

                // The online check comes before any card transform or transaction work, so an
                // offline server leaves the transaction map untouched.
                if (!AlohaActivityHandler.IsBOHLoyaltyServerOnline())
                {
                    LoyaltyOperationResultEvent(reqId,
                                                new LoyaltyResult {failureReason = "Loyalty is currently offline"});
                    return;
                }

                // A card that passes the length check is used as entered; otherwise TransformCard
                // is tried, and an empty or null result fails with the CardLengthError setting, or
                // with the default text when that setting is absent.
                if (!m_CardTransform.CheckLoyaltyCardLength(cardNumber))
                {
                    cardNumber = m_CardTransform.TransformCard(cardNumber);
                    if (string.IsNullOrEmpty(cardNumber))
                    {
                        string errMsg = m_AtgSetting.GetStringValue("CardLengthError",
                                                                    "Card swiped or entered does not meet the card length requirements");
                        LoyaltyOperationResultEvent(reqId, new LoyaltyResult {failureReason = errMsg});
                        return;
                    }
                }

                int tableId = m_CashAct.GetTableIdForCheckId(checkId);
                string cashierName = m_CashAct.GetEmployeeNameFromEmployeeId(employeeId);
                // The message and error numbers passed here are the zero values set above, and the
                // cashier name fills both name arguments.
                RequiredData requiredData = new RequiredData(checkId, tableId, 0, 0, 0, employeeId, cashierName, cashierName, m_ServedLoc,
                                                             iMessageNumber, iErrorNumber, m_alohaFohObj);

                // An existing transaction for the check is reused from the map, keyed by the check
                // id cast to uint; a new one is populated only when none exists.
                eFreqTransactionData eFreqTransObj = m_CashAct.GetEFreqTransactionMapHandler().GetTransaction((uint) checkId);
                if (eFreqTransObj is null)
                {
                    eFreqTransObj = m_CashAct.PopulateNewEFreqTransactionData(redeem, cardNumber, magCard, requiredData, false, false);
                }

                ManagerOverrides overrides = new ManagerOverrides(managerOverride.magCardOnly, managerOverride.maxChecks,
                                                                  managerOverride.series);
                // A negative code skips sending entirely and falls through to the failure event,
                // which reports this result's Message.
                result = m_CashAct.PopulateEFreqCheckDetails(ref eFreqTransObj, redeem, cardNumber, magCard, requiredData, overrides,
                                                             m_ServedLoc);

                if (result.Code >= 0)
                {
                    eFreqTransObj.UserInterfaceAllowed = fUserInterfaceAllowed;
                    // The transaction, with UserInterfaceAllowed cleared, is written back to the
                    // map before the send, because the success path reads it from the map again
                    // afterwards.
                    m_CashAct.GetEFreqTransactionMapHandler().UpdateEFreqTransctionDetails(eFreqTransObj);

                    Debout.Write("Preparing to call SendAssignMessageAndWait");

                    // Blocks until the assign exchange finishes; success needs both a code of 0
                    // and assignedSuccessfully, and assignmentResults supplies the member names
                    // and the reward arguments used below.
                    result = m_CashAct.SendAssignMessageAndWait(checkId, cardNumber, requiredData, eFreqTransObj, out bool assignedSuccessfully,
                                                                out RemoteLoyaltyAssignmentResults assignmentResults, m_ServedLoc);

                    Debout.Write("Completed SendAssignMessageAndWait, assignedSuccessfully == {0}", assignedSuccessfully);

                    if (result.Code == 0 && assignedSuccessfully)
                    {
                        // The transaction is read again from the map after the send instead of
                        // reusing the local reference.
                        eFreqTransObj = m_CashAct.GetEFreqTransactionMapHandler().GetTransaction((uint) checkId);
                        LoyaltyMemberInfo[] loyaltyMembers =
                            m_CashAct.GetMemberNameFromAssignComplete(assignmentResults.AssignCompleteArgs);

                        // When the card cannot be put on the check, the real-time discounts for
                        // those members and the local transaction entry are removed, and the code
                        // is set to -1 so the failure event reports "Unable to add card to check".
                        if (!m_CashAct.PutCardOnCheck(checkId, 0, tableId, cardNumber, ref eFreqTransObj, m_ServedLoc, employeeId,
                                                      1, ref loyaltyMembers))
                        {
                            m_alohaFohObj.RemoveRealTimeEfreqDiscounts(m_ServedLoc, employeeId, tableId, 0, checkId, loyaltyMembers);
                            LocalTransactionMap.CreateObject().RemoveTransaction((uint) checkId);
                            result.Code = -1;
                            result.Message = "Unable to add card to check";
                            result.UserMessage = "Unable to add card to check";
                        }
                        else
                        {
                            // Proposed rewards and successful-assignment handling run only when
                            // the cashier activity is the concrete CashierActivity type; otherwise
                            // an INFO line is logged and success is still reported.
                            CashierActivity cashierActivity = m_CashAct as CashierActivity;
                            if (cashierActivity != null)
                            {
                                foreach (ProposedRewardsArgs proposedRewardArgs in assignmentResults.ProposeRewardArgs)
                                    cashierActivity.HandleProposedRewards(proposedRewardArgs, m_ServedLoc, employeeId);
                                cashierActivity.HandleSuccessfulAssignment(assignmentResults.AssignCompleteArgs, eFreqTransObj, m_ServedLoc);
                            }
                            else
                            {
                                Debout.Write(LogSeverityLevel.INFO, "BusinessObject was not a CashierActivity");
                            }

                            LoyaltyOperationResultEvent(reqId,
                                                        new LoyaltyResult {data = GetLoyaltyAssignmentInfoFromEFreqTransData(eFreqTransObj)});
                            return;
                        }
                    }
                    else if (result.Code == -101)
                    {
                        ms_debout.Write("Processing Card Information in Offline mode", cardNumber);

                        DaltaDex.eFreqTransactionData transactionInfo =
                            m_CashAct.GetEFreqTransactionMapHandler().GetTransaction((uint) checkId);

                        if (m_CashAct.OfflineProcess.PutOfflineCardInfoOnCheck(checkId, requiredData.QueueId, tableId, cardNumber, magCard,
                                                                               transactionInfo,
                                                                               requiredData, m_ServedLoc))
                        {
                            LoyaltyOperationResultEvent(reqId,
                                                        new LoyaltyResult {data = GetLoyaltyAssignmentInfoFromEFreqTransData(transactionInfo)});
                            return;
                        }
                    }
                }

                // Reached after a negative populate code, a send that did not succeed outside the
                // -101 branch, a failed PutCardOnCheck, or a failed offline put; this overload
                // reports Message, while the mag card overload reports UserMessage.
                LoyaltyOperationResultEvent(reqId, new LoyaltyResult {failureReason = result.Message});
            }
            catch (Exception e)
            {
                // Logged under the AssignCard name; the event carries fixed user text and the
                // exception itself, not the result's fields.
                Debout.WriteException(nameof(AssignCard), e);
                result.Code = -1;
                result.Message = "AssignCard Exception";
                result.UserMessage = "An unknown error has occurred, unable to assign the loyalty card at this time";

                LoyaltyOperationResultEvent(reqId, new LoyaltyResult
                {
                    failureReason = "An unknown error has occurred, unable to assign the loyalty card at this time", exception = e
                });
            }
            finally
            {
                // Runs on every path, including the early returns, so each start log line has a
                // matching end line.
                Debout.WriteFunctionEnd(nameof(AssignCardEnterpriseLoyalty));
            }
        }

        /// <summary>
        /// Follows the same steps as AssignCardEnterpriseLoyalty with redeem fixed to true, but it
        /// has no -101 branch, no reward handling, and a different cleanup when the card cannot be
        /// put on the check; failures report UserMessage.
        /// </summary>
        public void AssignCard(string reqId, int checkId, string cardNumber, string magCard, int employeeId,
                               LoyaltyManagerOverride managerOverride, IList<int> entries)
        {
            ZallenixLoyaltyResult result = new ZallenixLoyaltyResult(0, "Success", false);
            ;

            try
            {
                // Both the card number and the track data are masked before logging.
                Debout.WriteFunctionStart(nameof(AssignCard), reqId, checkId, cardNumber.MaskCreditCardNumber(), magCard.MaskCardTrack(),
                                          employeeId, managerOverride, entries);

                bool redeem = true;
                int iErrorNumber = 0;
                int iMessageNumber = 0;

                bool fUserInterfaceAllowed = false;

                string accountNumber = m_alohaFohObj.GetAccountNumberFromCheck(m_ServedLoc, checkId, employeeId);

                if (!string.IsNullOrEmpty(accountNumber))
                {
                    string humanReadableId = Convert.ToString(Utils.GetHumanReadableId(checkId));

                    LoyaltyOperationResultEvent(reqId, new LoyaltyResult
                    {
                        failureReason = $"The Loyalty card {accountNumber} is currently assigned to the check {humanReadableId}"
                    });
                    return;
                }

                if (!AlohaActivityHandler.IsBOHLoyaltyServerOnline())
                {
                    LoyaltyOperationResultEvent(reqId,
                                                new LoyaltyResult {failureReason = "Loyalty is currently offline"});
                    return;
                }

                if (!m_CardTransform.CheckLoyaltyCardLength(cardNumber))
                {
                    cardNumber = m_CardTransform.TransformCard(cardNumber);
                    if (string.IsNullOrEmpty(cardNumber))
                    {
                        string errMsg = m_AtgSetting.GetStringValue("CardLengthError",
                                                                    "Card swiped or entered does not meet the card length requirements");
                        LoyaltyOperationResultEvent(reqId, new LoyaltyResult {failureReason = errMsg});
                        return;
                    }
                }

                int tableId = m_CashAct.GetTableIdForCheckId(checkId);
                string cashierName = m_CashAct.GetEmployeeNameFromEmployeeId(employeeId);
                RequiredData requiredData = new RequiredData(checkId, tableId, 0, 0, 0, employeeId, cashierName, cashierName, m_ServedLoc,
                                                             iMessageNumber, iErrorNumber, m_alohaFohObj);

                eFreqTransactionData eFreqTransObj = m_CashAct.GetEFreqTransactionMapHandler().GetTransaction((uint) checkId);
                if (eFreqTransObj is null)
                {
                    eFreqTransObj = m_CashAct.PopulateNewEFreqTransactionData(redeem, cardNumber, magCard, requiredData, false, false);
                }

                ManagerOverrides overrides = new ManagerOverrides(managerOverride.magCardOnly, managerOverride.maxChecks,
                                                                  managerOverride.series);
                result = m_CashAct.PopulateEFreqCheckDetails(ref eFreqTransObj, redeem, cardNumber, magCard, requiredData, overrides,
                                                             m_ServedLoc);

                if (result.Code >= 0)
                {
                    eFreqTransObj.UserInterfaceAllowed = fUserInterfaceAllowed;
                    m_CashAct.GetEFreqTransactionMapHandler().UpdateEFreqTransctionDetails(eFreqTransObj);

                    Debout.Write("Preparing to call SendAssignMessageAndWait");

                    result = m_CashAct.SendAssignMessageAndWait(checkId, cardNumber, requiredData, eFreqTransObj,
                                                                out bool assignedSuccessfully, out RemoteLoyaltyAssignmentResults assignmentResults,
                                                                m_ServedLoc);

                    Debout.Write("Completed SendAssignMessageAndWait, assignedSuccessfully == {0}", assignedSuccessfully);

                    if (result.Code == 0 && assignedSuccessfully)
                    {
                        eFreqTransObj = m_CashAct.GetEFreqTransactionMapHandler().GetTransaction((uint) checkId);
                        LoyaltyMemberInfo[] loyaltyMembers =
                            m_CashAct.GetMemberNameFromAssignComplete(assignmentResults.AssignCompleteArgs);

                        if (!m_CashAct.PutCardOnCheck(checkId, 0, tableId, cardNumber, ref eFreqTransObj, m_ServedLoc, employeeId,
                                                      1, ref loyaltyMembers))
                        {
                            // Here cleanup removes the check's transaction from both the map
                            // handler and the local transaction map instead of removing discounts;
                            // the -1 code then produces the failure event below.
                            m_CashAct.GetEFreqTransactionMapHandler().RemoveTransaction((uint) checkId);
                            LocalTransactionMap.CreateObject().RemoveTransaction((uint) checkId);
                            result.Code = -1;
                            result.Message = "Unable to add card to check";
                            result.UserMessage = "Unable to add card to check";
                        }
                        else
                        {
                            LoyaltyOperationResultEvent(reqId,
                                                        new LoyaltyResult {data = GetLoyaltyAssignmentInfoFromEFreqTransData(eFreqTransObj)});
                            return;
                        }
                    }
                }

                // UserMessage comes from whichever result reached this point: the populate result,
                // the send result, or the "Unable to add card to check" text set above.
                LoyaltyOperationResultEvent(reqId, new LoyaltyResult {failureReason = result.UserMessage});
            }
            catch (Exception e)
            {
                Debout.WriteException(nameof(AssignCard), e);
                result.Code = -1;
                result.Message = "AssignCard Exception";
                result.UserMessage = "An unknown error has occurred, unable to assign the loyalty card at this time";

                LoyaltyOperationResultEvent(reqId, new LoyaltyResult
                {
                    failureReason = "An unknown error has occurred, unable to assign the loyalty card at this time", exception = e
                });
            }
            finally
            {
                Debout.WriteFunctionEnd(nameof(AssignCard));
            }
        }

        /// <summary>
        /// Extracts the card number from the track data and delegates to the mag card overload of
        /// AssignCard.
        /// </summary>
        public void AssignMagCard(string reqId, int checkId, string magCard, int employeeId, LoyaltyManagerOverride managerOverride,
                                  IList<int> entries)
        {
            ZallenixLoyaltyResult result = new ZallenixLoyaltyResult(0, "Success", false);
            ;

            try
            {
                string cardNumber = Utils.GetCardNumberFromTrack(magCard);
                // AssignCard catches its own exceptions and raises its own event, so this catch
                // mostly sees failures from GetCardNumberFromTrack.
                AssignCard(reqId, checkId, cardNumber, magCard, employeeId, managerOverride, entries);
            }
            catch (Exception e)
            {
                Debout.WriteException(nameof(AssignMagCard), e);
                result.Code = -1;
                result.Message = "AssignCard Exception";
                result.UserMessage = "An unknown error has occurred, unable to assign the loyalty card at this time";

                LoyaltyOperationResultEvent(reqId, new LoyaltyResult
                {
                    failureReason = "An unknown error has occurred, unable to assign the loyalty card at this time", exception = e
                });
            }
        }

        #endregion

        #region private properties BraviRel::ClientIntegration::LoyaltyClientIntegration

        /// <summary>
        /// Wraps the same server check as the assign methods, but any exception is logged and
        /// treated as offline, so callers take the offline branch instead of failing.
        /// </summary>
        private bool online
        {
            get
            {
                try
                {
                    return AlohaActivityHandler.IsBOHLoyaltyServerOnline();
                }
                catch (Exception e)
                {
                    ms_debout.WriteException("get_online", e);
                    return false;
                }
            }
        }

        #endregion

        #region private methods BraviRel::ClientIntegration::LoyaltyClientIntegration

        /// <summary>
        /// Builds the value reported on success; WasOnline is set to true for every result built
        /// here, and MemberText uses CheckTextToPrint, falling back to CheckTextToPrintClaimId when
        /// that is null or empty.
        /// </summary>
        private LoyaltyAssignmentInfo GetLoyaltyAssignmentInfoFromEFreqTransData(eFreqTransactionData eFreqTransactionData)
        {
            return new LoyaltyAssignmentInfo
            {
                MemberId = eFreqTransactionData.CardNumber,
                WasOnline = true,
                VoucherText = eFreqTransactionData.GetVoucherTextToPrint(),
                MemberText = !string.IsNullOrEmpty(eFreqTransactionData.CheckTextToPrint)
                                 ? eFreqTransactionData.CheckTextToPrint
                                 : eFreqTransactionData.CheckTextToPrintClaimId
            };

        }

        /// <summary>
        /// Turns the lookup values into criteria for m_CashAct.PerformLookUp; each kind except
        /// MEMBER_CUSTOM is escaped and wrapped in an XML fragment, and every exception, including
        /// a missing array element, becomes a generic failure event.
        /// </summary>
        public void PerformLookUp(string reqId, string[] lookupValue, memberLookupType lookupType)
        {
            Debout.WriteFunctionStart(nameof(PerformLookUp), reqId, lookupValue, lookupType);

            try
            {
                string lookupCriteria;

                switch (lookupType)
                {
                    // Custom criteria are passed through unchanged and unescaped, so the caller
                    // supplies the whole criteria string.
                    case memberLookupType.MEMBER_CUSTOM:
                        lookupCriteria = lookupValue[0];
                        break;
                    case memberLookupType.MEMBER_FIRST:
                        // SecurityElement.Escape replaces &, <, >, " and ' so a name cannot break
                        // the fragment. For example, O'Brien becomes O&apos;Brien.
                        lookupCriteria = string.Format("<name><first>{0}</first></name>", SecurityElement.Escape(lookupValue[0]));
                        break;
                    case memberLookupType.MEMBER_LAST:
                        lookupCriteria = string.Format("<name><last>{0}</last></name>", SecurityElement.Escape(lookupValue[0]));
                        break;
                    case memberLookupType.MEMBER_FULLNAME:
                        // Needs at least two values; for example, first "Ann" and last "Lee" give
                        // <name><first>Ann</first><last>Lee</last></name>, and a one-element array
                        // throws IndexOutOfRangeException, which the catch below reports.
                        lookupCriteria = string.Format("<name><first>{0}</first><last>{1}</last></name>",
                                                       SecurityElement.Escape(lookupValue[0]), SecurityElement.Escape(lookupValue[1]));
                        break;
                    case memberLookupType.MEMBER_PHONE:
                        // For example, "1234" becomes <phone>1234</phone>.
                        lookupCriteria = string.Format("<phone>{0}</phone>", SecurityElement.Escape(lookupValue[0]));
                        break;
                    case memberLookupType.MEMBER_EMAIL:
                        lookupCriteria = string.Format("<email>{0}</email>", SecurityElement.Escape(lookupValue[0]));
                        break;
                    default:
                        // An undefined enum value throws here; the catch below logs it and reports
                        // the generic lookup failure.
                        throw new ArgumentOutOfRangeException(nameof(lookupType), lookupType,
                                                              "lookupType was not a valid memberLookupType value");
                }

                // A code of 0 returns the DataTable as data; any other code reports the result's
                // Message.
                ZallenixLoyaltyResult result = m_CashAct.PerformLookUp(lookupCriteria, out DataTable lookupResults);
                if (result.Code == 0)
                    LoyaltyOperationResultEvent(reqId, new LoyaltyResult {data = lookupResults});
                else
                    LoyaltyOperationResultEvent(reqId, new LoyaltyResult {failureReason = result.Message});
            }
            catch (Exception e)
            {
                Debout.WriteException(nameof(PerformLookUp), e);
                LoyaltyOperationResultEvent(reqId,
                                            new LoyaltyResult
                                            {
                                                failureReason = "An unknown error has occurred, unable to perform member lookup at this time",
                                                exception = e
                                            });
            }
            finally
            {
                Debout.WriteFunctionEnd(nameof(PerformLookUp));
            }
        }

        /// <summary>
        /// This identifies to the Interface users which lookup types they can use to
        /// perform lookups in BOH
        /// </summary>
        /// <returns>Supported lookup types for lookups in BOH</returns>
        public memberLookupType[] SupportedLookupTypes()
        {
            Debout.WriteFunctionStart(nameof(SupportedLookupTypes));

            memberLookupType[] lookupArray = null;

            try
            {
                // A fixed list of all six lookup kinds that PerformLookUp handles, in this order.
                lookupArray = new[]
                {
                    memberLookupType.MEMBER_EMAIL, memberLookupType.MEMBER_FIRST, memberLookupType.MEMBER_FULLNAME,
                    memberLookupType.MEMBER_CUSTOM, memberLookupType.MEMBER_LAST, memberLookupType.MEMBER_PHONE
                };

                // Joins the names with ", " for a single log line, such as "MEMBER_EMAIL,
                // MEMBER_FIRST, ..." with no trailing separator.
                StringBuilder typesSupported = new StringBuilder();
                string separator = string.Empty;
                foreach (memberLookupType type in lookupArray)
                {
                    typesSupported.Append(separator);
                    typesSupported.Append(type);
                    separator = ", ";
                }

                Debout.Write("Types Supported: {0}", typesSupported.ToString());

                return lookupArray;
            }
            catch (Exception e)
            {
                Debout.WriteException(nameof(SupportedLookupTypes), e);
            }
            finally
            {
                Debout.WriteFunctionEnd(nameof(SupportedLookupTypes));
            }

            // Reached only when something in the try block throws; the caller then gets an empty
            // array instead of null.
            return new memberLookupType[] { };
        }

        #endregion

        #region private data BraviRel::ClientIntegration::LoyaltyClientIntegration

        /// <summary>
        /// Every change is logged; the start and stop paths read and write the flag only while
        /// holding s_lockIsRemoting.
        /// </summary>
        private static bool IsRemotingOn
        {
            get => s_isRemotingOn;
            set
            {
                s_isRemotingOn = value;
                Debout.Write(LogSeverityLevel.COMMENT, "Setting IsRemoting to {0}", s_isRemotingOn);
            }
        }

        #endregion

        #region public methods BraviRel::ClientIntegration::LoyaltyClientIntegration

        /// <summary>
        /// Returns at once; channel creation runs on a new thread, and RemotingStarter carries the
        /// arguments because a ThreadStart delegate takes none.
        /// </summary>
        internal void BeginRemoting(ICashierActivity cashAct, IAlohaFOHObject alohaFohObj)
        {
            RemotingStarter threadData = new RemotingStarter
            {
                cashAct = cashAct,
                alohaFohObj = alohaFohObj,
                clientIntegration = this
            };

            Debout.Write("BeginRemoting");

            Thread t = new Thread(threadData.StartRemotingChannel);
            t.Start();
        }

        #endregion

        #region private methods BraviRel::ClientIntegration::LoyaltyClientIntegration

        /// <summary>
        /// Holds the state for one remoting start on its own thread; StartRemotingChannel is the
        /// thread's entry point.
        /// </summary>
        private sealed class RemotingStarter
        {
            public LoyaltyClientIntegration clientIntegration;
            public ICashierActivity cashAct;
            public IAlohaFOHObject alohaFohObj;

            public void StartRemotingChannel()
            {
                // Uses the same lock as ThreadEndRemoting, so a start and a stop cannot
                // interleave, and repeated BeginRemoting calls create channels only once while the
                // flag is set.
                lock (s_lockIsRemoting)
                {
                    try
                    {
                        if (!IsRemotingOn)
                        {
                            Debout.Write("IsRemotingOn was false, starting remoting");
                            // The flag is set only after CreateChannels returns, so if it throws,
                            // the flag stays false and the next BeginRemoting tries again;
                            // ExposeRemotingObjects swallows its own errors, so a failed publish
                            // still sets the flag.
                            TwoWaysServerTerminal.CreateChannels(7780, "AlviNorIntegration", true, Debout);
                            clientIntegration.ExposeRemotingObjects(cashAct, alohaFohObj);
                            IsRemotingOn = true;
                        }
                        else
                        {
                            Debout.Write(LogSeverityLevel.DETAIL, "IsRemoting was true, not restarting remoting");
                        }
                    }
                    catch (Exception exception)
                    {
                        Debout.WriteException("BeginRemoting", exception);
                    }
                }
            }
        }

        /// <summary>
        /// Publishes this instance under the "LoyaltyClientIntegration.rem" URI; exceptions are
        /// logged and not rethrown.
        /// </summary>
        private void ExposeRemotingObjects(ICashierActivity cashAct, IAlohaFOHObject alohaFohObj)
        {
            Debout.Write("ExposeRemotingObjects");
            try
            {
                TwoWaysServerTerminal.StartServerActivateRemoteObject(this, "LoyaltyClientIntegration.rem");
            }
            catch (Exception exception)
            {
                Debout.WriteException("ExposeRemotingObjects", exception);
            }
        }

        #endregion

        #region public methods BraviRel::ClientIntegration::LoyaltyClientIntegration

        /// <summary>
        /// Returns at once; the ThreadStart delegate is cached in a static field, so repeated calls
        /// reuse it while each call starts a new thread.
        /// </summary>
        public void EndRemoting()
        {
            Debout.Write("EndRemoting");
            if (m_endRemotingThreadStart is null)
                m_endRemotingThreadStart = ThreadEndRemoting;

            Thread t = new Thread(m_endRemotingThreadStart);
            t.Start();
        }

        #endregion

        #region private methods BraviRel::ClientIntegration::LoyaltyClientIntegration

        /// <summary>
        /// Monitor.Enter and Exit in a finally block take the same lock as the start path, so the
        /// lock is released even when unregistering throws.
        /// </summary>
        private static void ThreadEndRemoting()
        {
            Monitor.Enter(s_lockIsRemoting);
            try
            {
                if (IsRemotingOn)
                {
                    Debout.Write("IsRemotingOn is true, disconnecting");
                    // Unregisters every channel in the array returned by RegisteredChannels, not
                    // only the ones CreateChannels made; the flag is cleared only if the whole
                    // loop completes.
                    foreach (IChannel channel in ChannelServices.RegisteredChannels)
                        ChannelServices.UnregisterChannel(channel);
                    IsRemotingOn = false;
                }
                else
                {
                    Debout.Write(LogSeverityLevel.DETAIL, "IsRemotingOn was false, no need to stop");
                }
            }
            catch (Exception e)
            {
                Debout.WriteException("EndRemoting", e);
            }
            finally
            {
                Monitor.Exit(s_lockIsRemoting);
            }
        }

        #endregion

        #region public methods BraviRel::ClientIntegration.LoyaltyClientIntegration

        /// <summary>
        /// Runs three steps in order: remove the member from the check, remove its discounts, then
        /// void or save the transaction; if a step throws, the later steps are skipped and the
        /// exception message is reported.
        /// </summary>
        public void DeleteCard(string reqId, int checkId, string cardId, int empId, LoyaltyManagerOverride mgrApproval)
        {
            try
            {
                m_alohaFohObj.DeleteMemberFromCheck(m_ServedLoc, checkId, cardId);
                RemoveLoyaltyDiscountFromCheck(checkId, cardId, empId);
                DeleteEFreqTransaction(checkId, cardId);

                // On success the data is the current online state as a bool, which tells the
                // caller whether the void was sent or saved for later.
                LoyaltyOperationResultEvent(reqId, new LoyaltyResult {data = online});
            }
            catch (Exception e)
            {
                Debout.WriteException(nameof(DeleteCard), e);
                LoyaltyOperationResultEvent(reqId, new LoyaltyResult {exception = e, failureReason = e.Message});
            }
        }

        #endregion

        #region private methods BraviRel::ClientIntegration.LoyaltyClientIntegration

        /// <summary>
        /// Resolves the card to member info and removes that member's real-time discounts from the
        /// check, using the check's table id.
        /// </summary>
        private void RemoveLoyaltyDiscountFromCheck(int checkId, string cardId, int empId)
        {
            LoyaltyMemberInfo[] mem = m_alohaFohObj.CardNumberToLoyaltyMemberInfo(cardId);
            m_alohaFohObj.RemoveRealTimeEfreqDiscounts(m_ServedLoc, empId, m_CashAct.GetTableIdForCheckId(checkId), 0, checkId, mem);
        }

        /// <summary>
        /// Uses the check's transaction from the map when there is one, and otherwise falls back to
        /// GetTransactionFromTLog for this check and card.
        /// </summary>
        private void DeleteEFreqTransaction(int checkId, string cardId)
        {
            eFreqTransactionData transactionDelete = m_CashAct.GetEFreqTransactionMapHandler().GetTransaction((uint) checkId) ??
                                                     AlohaActivityHandler.GetTransactionFromTLog(m_alohaFohObj, m_CashAct, ms_debout, checkId, cardId,
                                                                                                 m_ServedLoc);

            // When online, SendVoidLoyalty runs whether or not a transaction was found; offline
            // work needs a transaction and is skipped with a log line when there is none.
            if (!online)
            {
                if (null != transactionDelete)
                {
                    ms_debout.Write("DeleteLoyaltyMember LoyaltyX will SaveOfflineCheck");
                    // Clears the discount flag and the print texts, sets the card, and marks the
                    // transaction as an offline DeleteLoyaltyMember so that it is saved in that
                    // state.
                    transactionDelete.DiscountsApplied = false;
                    transactionDelete.CardNumber = cardId;
                    transactionDelete.CheckTextToPrint = string.Empty;
                    transactionDelete.CheckTextToPrintClaimId = string.Empty;
                    transactionDelete.IsClaimID = false;
                    transactionDelete.Status = TransactionStatus.DeleteLoyaltyMember;
                    transactionDelete.IsOfflineTransaction = true;
                    transactionDelete.AssignmentVoucherText = string.Empty;
                    SaveOfflineCheck(checkId, transactionDelete);
                }
                else
                {
                    ms_debout.Write(LogSeverityLevel.COMMENT, "LoyaltyX remains since transactionDelete is null.");
                }
            }
            else
            {
                m_CashAct.SendVoidLoyalty(checkId);
            }
        }

        /// <summary>
        /// Unlike the event-based methods, this returns the cached AssignmentStatus directly and
        /// rethrows any exception after logging it.
        /// </summary>
        public int RequestLoyaltyStatus(int checkId, string cardId)
        {
            Debout.WriteFunctionStart(nameof(RequestLoyaltyStatus), checkId);

            try
            {
                CachedLoyaltyInfo cachedCardInfoBalanceOnly = m_alohaFohObj.CachedLoyalty.GetLoyaltyInfoFromCheck(checkId, cardId, m_ServedLoc);

                return cachedCardInfoBalanceOnly.AssignmentStatus;
            }
            catch (Exception e)
            {
                Debout.WriteException(nameof(RequestLoyaltyStatus), e);
                throw;
            }
        }

        #endregion

        #region public methods BraviRel::ClientIntegration.LoyaltyClientIntegration

        /// <summary>
        /// Returns an empty array when the check has no loyalty account, and otherwise a single
        /// entry with the card number and that card's entry ids; exceptions are logged and
        /// rethrown.
        /// </summary>
        public LoyaltyMemberCheckInfo[] GetLoyaltyCheckInfo(int checkId, int empId)
        {
            Debout.WriteFunctionStart(nameof(GetLoyaltyCheckInfo), checkId, empId);

            try
            {
                string accountNumber = m_alohaFohObj.GetAccountNumberFromCheck(m_ServedLoc, checkId, empId);

                if (string.IsNullOrEmpty(accountNumber))
                {
                    Debout.Write("Did not find a loyalty member on check {0}", checkId);
                    return Debout.WriteFunctionReturning(nameof(GetLoyaltyCheckInfo), new LoyaltyMemberCheckInfo[0]);
                }

                Debout.Write("Found member {0} on check {1}", accountNumber, checkId);

                IList<int> entryIds = m_alohaFohObj.GetCheckEntryIdsForCard(m_ServedLoc, checkId, accountNumber, empId);


                LoyaltyMemberCheckInfo[] returnValue = new[]
                {
                    new LoyaltyMemberCheckInfo {CardNumber = accountNumber, EntryIds = entryIds}
                };

                return Debout.WriteFunctionReturning(nameof(GetLoyaltyCheckInfo), returnValue);
            }
            catch (Exception e)
            {
                Debout.WriteException(nameof(GetLoyaltyCheckInfo), e);
                throw;
            }
            finally
            {
                Debout.WriteFunctionEnd(nameof(GetLoyaltyCheckInfo));
            }
        }

        #endregion

        #region public events BraviRel::ClientIntegration.LoyaltyClientIntegration

        public event LoyaltyCallbackDelegate LoyaltyCallbackEvent;

        #endregion

        #region public methods BraviRel::ClientIntegration.LoyaltyClientIntegration

        public void LoyaltyCallbackComplete(LoyaltyCallbackResponse response)
        {
            ms_debout.Write(LogSeverityLevel.ERROR, "LoyaltyCallbackComplete is not implemented for eFreq loyalty client.");
        }

        #endregion

        #region private methods BraviRel::ClientIntegration.LoyaltyClientIntegration

        /// <summary>
        /// Does nothing when the transaction is null or has no card number; otherwise it refreshes
        /// the check details, writes the transaction to disk, and removes it from the map.
        /// </summary>
        private void SaveOfflineCheck(int checkId, eFreqTransactionData offlineTransactionData)
        {
            try
            {
                if (null == offlineTransactionData)
                {
                    ms_debout.WriteFunctionStart("SaveOfflineCheck offlineTransactionData=null returning");
                    return;
                }

                ms_debout.WriteFunctionStart(
                    "SaveOfflineCheck offlineTransactionData.Status={0} card={1}", offlineTransactionData.Status,
                    offlineTransactionData.CardNumber);

                string accountNumber = offlineTransactionData.CardNumber;

                if (string.IsNullOrEmpty(accountNumber))
                {
                    ms_debout.WriteFunctionEnd("SaveOfflineCheck *** LoyaltyX no accountNumber for check " + checkId);
                    return;
                }

                ms_debout.Write("SaveOfflineCheck LoyaltyX account={0}", accountNumber);

                RequiredData requiredData = RequiredData.GetRequiredData(m_alohaFohObj, m_ServedLoc, checkId);
                // This overload takes no manager overrides, and its result is not checked before
                // the file is written.
                m_CashAct.PopulateEFreqCheckDetails(ref offlineTransactionData, false, accountNumber,
                                                    offlineTransactionData.MagCard, requiredData, m_ServedLoc);

                ms_debout.Write("AAH.SaveOfflineCheck offlineTransactionData.Status={0}", offlineTransactionData.Status);

                SaveTranAsOfflineTranToDisk(ref offlineTransactionData);

                // SaveTranAsOfflineTranToDisk catches its own exceptions, so the transaction is
                // removed from the map whether or not the file was written.
                m_CashAct.GetEFreqTransactionMapHandler().RemoveTransaction((uint) checkId);

                ms_debout.WriteFunctionEnd("SaveOfflineCheck");
            }
            catch (Exception ex)
            {
                ms_debout.WriteException("SaveOfflineCheck", ex);
            }
        }

        /// <summary>
        /// Writes the transaction as XML to ExtDataDir\ATG\OFFLINE, creating the folder if needed;
        /// exceptions are logged and not rethrown.
        /// </summary>
        public void SaveTranAsOfflineTranToDisk(ref eFreqTransactionData efreqTransactionObj)
        {
            try
            {
                string offlineFileDir = AtgSettings.Instance.ExtDataDir + "\\ATG\\OFFLINE";

                if (!Directory.Exists(offlineFileDir))
                {
                    Directory.CreateDirectory(offlineFileDir);
                }

                DateTime currentDateTime = DateTime.Today;
                // Month, day and year are joined with no separators and no zero padding.
                string currentDate = string.Format("{0}{1}{2}", currentDateTime.Month, currentDateTime.Day, currentDateTime.Year);

                // The file name holds the check id and that date string, for example
                // OffLoyCardTran_42_<date>.xml for check 42; a second save for the same check on
                // the same day overwrites the file.
                string strFileName = string.Format("OffLoyCardTran_{0}_{1}.xml", efreqTransactionObj.CheckID, currentDate);

                string offlineTranFilePath = Path.Combine(offlineFileDir, strFileName);

                ms_debout.Write("--- LoyaltyX SaveTranAsOfflineTranToDisk writes {0}", offlineTranFilePath);

                // Serializes the whole eFreqTransactionData object with XmlSerializer.
                XmlSerializer serializer = new XmlSerializer(typeof(eFreqTransactionData));
                TextWriter textWriter = new StreamWriter(offlineTranFilePath);
                serializer.Serialize(textWriter, efreqTransactionObj);
                textWriter.Close();
            }
            catch (Exception ex)
            {
                ms_debout.WriteException("Exception in TransactionThread.SaveOfflineTranInfoToDisk", ex);
            }
        }

        #endregion

        #region private data BraviRel::ClientIntegration::LoyaltyClientIntegration

        /// <summary>
        /// Card length checks and card transforms for this terminal's requests.
        /// </summary>
        private LoyaltyCardTransform m_CardTransform;
        /// <summary>
        /// Settings source for the CardLengthError message.
        /// </summary>
        private AtgSetting m_AtgSetting;

        /// <summary>
        /// Cashier activity that performs the transaction, send and lookup calls.
        /// </summary>
        private ICashierActivity m_CashAct;
        /// <summary>
        /// Object used to read and change check contents.
        /// </summary>
        private IAlohaFOHObject m_alohaFohObj;

        /// <summary>
        /// Backing field for Debout; several members write to it directly rather than through the
        /// property.
        /// </summary>
        private static ILogWriter ms_debout;
        /// <summary>
        /// The terminal number given to the constructor, passed as the location to the check and
        /// cashier calls.
        /// </summary>
        private int m_ServedLoc;
        private Guid m_handle;
        private static bool s_isRemotingOn;
        /// <summary>
        /// Shared by the remoting start and stop threads to guard s_isRemotingOn and the channel
        /// work.
        /// </summary>
        private static readonly object s_lockIsRemoting = new object();
        /// <summary>
        /// Holds the handler from the most recent CreateObject call.
        /// </summary>
        private static LoyaltyRestHost.LoyaltyIntegrationRestBuilder ms_RESTLoyaltyHandler;
        private static LoyaltyOperationResult LoyaltyOperationResultEventTarget;
        private static OpenUrlDelegate OpenUrlEventTarget;
        private static RefreshCheckDelegate RefreshCheckEventTarget;
        /// <summary>
        /// Created on the first EndRemoting call and then reused by later calls.
        /// </summary>
        private static ThreadStart m_endRemotingThreadStart;

        #endregion

        #region private static methods BraviRel::ClientIntegration.LoyaltyClientIntegration

        private static void StaticLoyaltyOperationResultEventHandler(string reqId, LoyaltyResult loyaltyResult)
        {
        }

        private static void StaticOpenUrlEventHandler(int checkId, OpenUrlEventInfo eventInfo)
        {
        }

        private static void StaticRefreshCheckEventHandler(int checkId, int empId)
        {
        }

        #endregion
    }
}
