/*
 * Connects point-of-sale loyalty events to a remote loyalty API. Each public entry point logs its
 * name and queues the work on a shared thread pool, where any exception is logged and not passed
 * back to the caller. Update calls assign and turns the returned rewards into proposed comp or
 * promo discounts. It stores the whole response as JSON bytes in Context and each reward in its
 * discount's Reference, and AcceptDiscounts reads both back to build the accept request and the
 * check, voucher and guest text. Finalize, Delete and Transfer send close, delete and transfer
 * requests keyed by check, card and a per-check assignment index from the data-access layer, which
 * Update and Transfer increment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using SybeDorAlohaActivityReceiver;
using System.Text;
using Newtonsoft.Json;
using Aloha.Loyalty;
using TelteBex;
using SybeDorEnterpriseLoyaltyClient;
using Fenvivia.Ixtafen.Loyalty.Common;
using Fenvivia.Ixtafen.Loyalty.Server.Api;
using Newtonsoft.Json.Converters;
using System.Diagnostics;

namespace EfreqIntegration
{
    /// <summary>
    /// Implements the host's loyalty integration contract, so the host calls the five public
    /// methods and gets results only through the callbacks passed to Update and AcceptDiscounts.
    /// </summary>
    class EfreqLoyaltyAdapter : SybeDorAlohaActivityReceiver.ILoyaltyIntegration
    {
        private TelteBex.ILogWriter m_log;
        private Fenvivia.Ixtafen.Loyalty.Server.Api.ILoyaltyApi m_loyaltyApi;
        private Amib.Threading.SmartThreadPool m_smartThreadPool;
        /// <summary>
        /// Source of assignment indexes, the date of business, the assign request and the check
        /// flag cache that every operation here relies on.
        /// </summary>
        private LoyaltyIntegration.LoyaltyDataAccess m_databaseHandler;
        private SybeDorEnterpriseLoyaltyClient.InternalLoyaltyInterface m_loyaltyInterface;

        [Serializable]
        public enum DiscountType
        {
            NONE = 0,
            COMP = 1,
            PROMO = 2
        }

        /// <summary>A reward's kind as the loyalty server sends it (0 comp, 1 promo), as 054's CashierActivity reads the same field.</summary>
        private enum RewardType
        {
            COMP = 0,
            PROMO = 1
        }

        public EfreqLoyaltyAdapter(TelteBex.ILogWriter log, ILoyaltyApi api, InternalLoyaltyInterface loyaltyInterface,
                        LoyaltyIntegration.LoyaltyDataAccess databaseHandler,
                        Amib.Threading.SmartThreadPool pool)
        {
            m_log = log;
            m_loyaltyApi = api;
            m_smartThreadPool = pool;
            m_databaseHandler = databaseHandler;
            m_loyaltyInterface = loyaltyInterface;
        }
        /// <summary>
        /// Fixed provider name reported to the host; it does not depend on any configuration.
        /// </summary>
        public string ProviderIdentifier { get { return "EFREQ"; } }

        /// <summary>
        /// Returns at once; the callback is invoked later on a pool thread once UpdateImpl
        /// finishes.
        /// </summary>
        public void Update(UpdateArgs args, UpdateCompletedDelegate callback)
        {
            Async("Update", args, x => UpdateImpl(x, callback));
        }
        public void AcceptDiscounts(AcceptDiscountsArgs args, AcceptDiscountsCompletedDelegate callback)
        {
            Async("AcceptDiscounts", args, x => AcceptDiscountsImpl(x, callback));
        }

        public void Finalize(FinalizeArgs args)
        {
            // The assignment index is read on the caller's thread before queuing, so the close
            // request carries the index current at call time, not one a later queued Update may
            // have incremented.
            args.AssignmentId = m_databaseHandler.GetAssignmentIndex((int)args.CheckId, args.CardNumber);
            Async("Finalize", args, FinalizeImpl);
        }

        public void Delete(DeleteArgs args)
        {
            // Same early capture as in Finalize, so the delete request uses the index that applied
            // when Delete was called.
            args.AssignmentId = m_databaseHandler.GetAssignmentIndex((int)args.CheckId, args.CardNumber);
            Async("Delete", args, DeleteImpl);
        }

        public void Transfer(TransferArgs args)
        {
            Async("Transfer", args, TransferToDifferentDateOfBussiness);
        }

        /// <summary>
        /// Wraps every background operation: the name is logged synchronously, and an exception
        /// from the action is logged under the same name and then dropped, so callers never see it.
        /// </summary>
        private void Async<T>(string name, T args, Action<T> action)
        {
            m_log.Write("Integration." + name);

            m_smartThreadPool.QueueWorkItem(() =>
            {
                try
                {
                    action(args);
                }
                catch (Exception error)
                {
                    m_log.WriteException(name, error);
                }
            });
        }

        /// <summary>
        /// Always answers the host through the finally block, even when the assign call fails; in
        /// that case assignmentId stays 0, Context is null and the discount list holds only what
        /// was built before the failure.
        /// </summary>
        private void UpdateImpl(UpdateArgs args, UpdateCompletedDelegate callback)
        {
            m_log.WriteFunctionStart("UpdateImpl", args);

            Fenvivia.Ixtafen.Loyalty.Server.Api.TxAssignResponse response = null;
            int assignmentId = 0;
            byte[] context = null;

            // The disposable from CacheCheckData covers the assign call, the online-flag read and
            // the callback, and is released only after the callback returns.
            using (m_databaseHandler.CheckFlagsManager.CacheCheckData(args.RawCheckDto))
            {
                context = null;

                List<ProposedDiscount> discounts = new List<ProposedDiscount>();
                try
                {
                    response = CallAssign(args, out assignmentId);
                    // The response is serialized before its rewards are read, so a null response
                    // gives a null Context, which AcceptDiscountsImpl replaces with an empty
                    // response.
                    context = SerializeToBytes(response);
                    if (response != null && response.rewards != null)
                    {
                        foreach (var reward in response.rewards)
                        {
                            var discount = new ProposedDiscount();
                            // Server type 1 fills PromoTypeId and type 0 fills CompTypeId; for
                            // example a reward of type 2 is logged as an error and produces no
                            // discount at all.
                            if (reward.rewardType == (int)RewardType.PROMO)
                            {
                                discount.PromoTypeId = (uint)reward.discountID;
                            }
                            else if (reward.rewardType == (int)RewardType.COMP)
                            {
                                discount.CompTypeId = (uint)reward.discountID;
                            }
                            else
                            {
                                m_log.Write(LogSeverityLevel.Error,
                                    "Error, unexpected reward type {0}",
                                    reward.rewardType);
                                continue;
                            }

                            // Adds one entry per check item, keyed by the item id cast to uint,
                            // carrying that item's discount amount.
                            reward.checkItemDiscounts.ForEach(x => discount.AddEntryDiscount((uint)x.checkItemID, x.discount));
                            // The reward's own JSON travels with the discount so
                            // AcceptDiscountsImpl can rebuild it as RewardDetails without keeping
                            // any state here.
                            discount.Reference = SerializeToBytes(reward);
                            discounts.Add(discount);
                        }
                    }

                }
                catch (Exception err)
                {
                    m_log.WriteException("UpdateImpl", err);
                }
                finally
                {
                    // The online flag is read after the assign attempt, so it reflects whatever
                    // the check flags hold once the call has finished or failed.
                    UpdateCompletedArgs responseArgs = new UpdateCompletedArgs(args)
                    {
                        AssignmentId = assignmentId,
                        IsOnline = m_databaseHandler.CheckFlagsManager.GetCheckOnlineFlag(args.CheckId),
                        ProposedDiscounts = discounts,
                        Context = context,
                    };

                    callback(responseArgs);
                }
            }
        }

        /// <summary>
        /// Has no catch block: if text building or the accept call throws, the callback still fires
        /// from the finally block with any text not yet built left empty, and the exception then
        /// reaches Async's logger.
        /// </summary>
        private void AcceptDiscountsImpl(AcceptDiscountsArgs args, AcceptDiscountsCompletedDelegate callback)
        {
            m_log.WriteFunctionStart("AcceptDiscountsImpl", args);

            // Context is the JSON that UpdateImpl produced; missing or unparsable bytes both come
            // back as null here.
            Fenvivia.Ixtafen.Loyalty.Server.Api.TxAssignResponse assignResponse = DeserializeFromBytes<Fenvivia.Ixtafen.Loyalty.Server.Api.TxAssignResponse>(args.Context);

            if (assignResponse == null)
            {
                m_log.Write(LogSeverityLevel.Warning,
                    "Assign context in AcceptDiscounts is NULL - CheckID={0}, Member={1}",
                    args.CheckId, TelteBex.Utils.MaskCreditCardNumber(args.CardNumber));

                //Need to send empty accept
                assignResponse = new TxAssignResponse();
            }

            using (m_databaseHandler.CheckFlagsManager.CacheCheckData(args.RawCheckDto))
            {
                string checkText = string.Empty;
                string guestText = string.Empty;
                string voucherText = string.Empty;

                try
                {

                    List<Fenvivia.Ixtafen.Loyalty.Server.Api.AcceptedReward> acceptedRewards = new List<Fenvivia.Ixtafen.Loyalty.Server.Api.AcceptedReward>();
                    List<Fenvivia.Ixtafen.Loyalty.Server.Api.RejectedReward> rejectedRewards = new List<Fenvivia.Ixtafen.Loyalty.Server.Api.RejectedReward>();
                    List<string> rewardText = new List<string>();

                    foreach (var proposedDiscount in args.ProposedDiscounts)
                    {
                        var rewardDetails = DeserializeFromBytes<Fenvivia.Ixtafen.Loyalty.Server.Api.RewardDetails>(proposedDiscount.Reference);

                        // A reference that cannot be read is logged and skipped, so that reward is
                        // reported neither as accepted nor as rejected.
                        if (rewardDetails == null)
                        {
                            m_log.Write(LogSeverityLevel.Error,
                                "Could not deserialize proposed discount reference. CheckID={0}, Member={1}");
                        }
                        else if (proposedDiscount.IsAccepted)
                        {
                            // The accepted value is the total of the per-item discounts; for
                            // example items discounted 1.50 and 2.00 give 3.50.
                            decimal discountValue = rewardDetails.checkItemDiscounts.Sum(x => x.discount);

                            acceptedRewards.Add(
                                EnterpriseLoyaltyMapping.RewardMapper.MapAcceptedReward(rewardDetails, discountValue));

                            // Only accepted rewards contribute their discountText to the check
                            // text, in the order the host listed the proposed discounts.
                            rewardText.Add(rewardDetails.discountText);
                        }
                        else
                        {
                            // A null rejection reason is sent as an empty string.
                            AddRejectedReward(rejectedRewards, rewardDetails,
                                proposedDiscount.RejectionReason ?? string.Empty);
                        }
                    }

                    // The three texts are built before the accept call, so they are already set
                    // for the callback even if the accept call throws.
                    voucherText = GetCheckVoucherText(assignResponse);
                    checkText = GetCheckText(assignResponse, rewardText);
                    guestText = GetGuestText(assignResponse);

                    AcceptCall(args, acceptedRewards, rejectedRewards);
                }
                finally
                {

                    AcceptDiscountsCompletedArgs responseArgs = new AcceptDiscountsCompletedArgs(args)
                    {
                        IsOnline = m_databaseHandler.CheckFlagsManager.GetCheckOnlineFlag(args.CheckId),

                        CheckText = checkText,
                        VoucherText = voucherText,
                        GuestText = guestText
                    };

                    m_log.Write(LogSeverityLevel.Debug, "Sending AcceptDiscountsResponse:");
                    m_log.Write(LogSeverityLevel.Debug, "AcceptDiscountsResponse.CheckText = {0}", responseArgs.CheckText);
                    m_log.Write(LogSeverityLevel.Debug, "AcceptDiscountsResponse.VoucherText = {0}", responseArgs.VoucherText);
                    m_log.Write(LogSeverityLevel.Debug, "AcceptDiscountsResponse.GuestText = {0}", responseArgs.GuestText);

                    callback(responseArgs);
                }
            }
        }

        private string GetGuestText(Fenvivia.Ixtafen.Loyalty.Server.Api.TxAssignResponse response)
        {
            // Passes memberText through unchanged, so a null value reaches the host as null
            // GuestText.
            return response.memberText;
        }

        /// <summary>
        /// Parses voucherText as an XML fragment under a VOUCHERS root; for example
        /// "&lt;V&gt;1&lt;/V&gt;" becomes "&lt;VOUCHERS&gt;&lt;V&gt;1&lt;/V&gt;&lt;/VOUCHERS&gt;",
        /// and null yields an empty VOUCHERS element. Text that is not well-formed XML throws here.
        /// </summary>
        private string GetCheckVoucherText(Fenvivia.Ixtafen.Loyalty.Server.Api.TxAssignResponse response)
        {
            XmlDocument xd = new XmlDocument();
            XmlElement root = xd.CreateElement("VOUCHERS");

            XmlDocumentFragment newFragment = xd.CreateDocumentFragment();
            newFragment.InnerXml = response.voucherText ?? string.Empty;
            root.AppendChild(newFragment);
            xd.AppendChild(root);

            return xd.OuterXml;
        }

        /// <summary>
        /// Builds the command block under a COMMANDS root in a fixed order: accepted reward texts
        /// first, then rejectedHeadCheckText, then tailCheckText. Each piece is parsed as an XML
        /// fragment, so malformed text throws.
        /// </summary>
        private string GetCheckText(Fenvivia.Ixtafen.Loyalty.Server.Api.TxAssignResponse response, List<string> rewardText)
        {
            XmlDocument xd = new XmlDocument();
            XmlElement root = xd.CreateElement("COMMANDS");

            foreach (var r in rewardText)
            {
                XmlDocumentFragment frag = xd.CreateDocumentFragment();
                frag.InnerXml = r;
                root.AppendChild(frag);
            }
            XmlDocumentFragment newFragment1 = xd.CreateDocumentFragment();
            newFragment1.InnerXml = response.rejectedHeadCheckText ?? string.Empty;
            root.AppendChild(newFragment1);

            XmlDocumentFragment newFragment2 = xd.CreateDocumentFragment();
            newFragment2.InnerXml = response.tailCheckText ?? string.Empty;
            root.AppendChild(newFragment2);
            xd.AppendChild(root);

            return xd.OuterXml;
        }

        /// <summary>
        /// Reads the assignment index again at accept time instead of reusing the one returned by
        /// Update. Auto-assign is turned off, and each call is sent with a fresh message id.
        /// </summary>
        private void AcceptCall(Aloha.Loyalty.AcceptDiscountsArgs args,
                                List<Fenvivia.Ixtafen.Loyalty.Server.Api.AcceptedReward> acceptedRewards,
                                List<Fenvivia.Ixtafen.Loyalty.Server.Api.RejectedReward> rejectedRewards)
        {
            Fenvivia.Ixtafen.Loyalty.Server.Api.TxAcceptRequest request = new Fenvivia.Ixtafen.Loyalty.Server.Api.TxAcceptRequest
            {
                assignmentIndex = m_databaseHandler.GetAssignmentIndex((int)args.CheckId, args.CardNumber),
                autoAssign = false,
                cardNumber = args.CardNumber,
                checkID = (int)args.CheckId,
                dateOfBusiness = m_databaseHandler.GetDOB(),
                rewardsAccepted = acceptedRewards,
                rewardsRejected = rejectedRewards
            };

            Guid messageId = Guid.NewGuid();
            m_log.Write("Preparing to call Accept with id {0} and data {1}", messageId, request);
            m_loyaltyApi.TxAccept(messageId, request);
        }



        /// <summary>
        /// The index is incremented only after TxAssign returns, so a failed assign leaves the
        /// stored index unchanged. The out value is whatever IncrementAssignmentIndex returns.
        /// </summary>
        private Fenvivia.Ixtafen.Loyalty.Server.Api.TxAssignResponse CallAssign(UpdateArgs args, out int assignmentId)
        {
            Guid messageId = Guid.NewGuid();

            var request = m_databaseHandler.BuildRequest(args);

            m_log.Write("Preparing to call Assign with id {0} and data {1}", messageId, request);

            Fenvivia.Ixtafen.Loyalty.Server.Api.TxAssignResponse response = m_loyaltyApi.TxAssign(messageId, request);

            assignmentId = m_databaseHandler.IncrementAssignmentIndex((int)args.CheckId, args.CardNumber);
            return response;
        }

        /// <summary>
        /// Copies only the fields that identify the reward (program, history program, tier and
        /// iteration) together with the reason; no amounts are sent for rejections.
        /// </summary>
        private static void AddRejectedReward(List<Fenvivia.Ixtafen.Loyalty.Server.Api.RejectedReward> rejectedRewards, Fenvivia.Ixtafen.Loyalty.Server.Api.RewardDetails rwd, string rejectedReason)
        {
            rejectedRewards.Add(new Fenvivia.Ixtafen.Loyalty.Server.Api.RejectedReward
            {
                hstRewardProgramID = rwd.hstRewardProgramID,
                iteration = rwd.iteration,
                rejectionReason = rejectedReason,
                rewardProgramID = rwd.rewardProgramID,
                tierID = rwd.tierID
            });
        }

        /// <summary>
        /// Flags are purged before the check data is cached and the close is sent. A failure is
        /// logged and rethrown, so Async logs it a second time, and the end marker is logged in
        /// every case.
        /// </summary>
        private void FinalizeImpl(FinalizeArgs args)
        {
            m_log.WriteFunctionStart("FinalizeImpl",
            args);

            try
            {
                m_databaseHandler.CheckFlagsManager.PurgeOverwriteFlags(args.CheckId);

                using (m_databaseHandler.CheckFlagsManager.CacheCheckData(args.RawCheckDto))
                {
                    TxCloseRequest closeRequest = new TxCloseRequest()
                    {
                        assignmentIndex = args.AssignmentId,
                        cardNumber = args.CardNumber,
                        employeeID = args.EmployeeId,
                        gcTenderAmount = args.GiftCardTenderAmount,
                        checkID = (int)args.CheckId,
                        revisedCheckTotal = args.RevisedCheckTotal,
                        tableID = args.TableId,
                        dateOfBusiness = m_databaseHandler.GetDOB()
                    };

                    m_loyaltyApi.TxClose(Guid.NewGuid(), closeRequest);
                }

                m_log.Write("Finalize successful");
            }
            catch (Exception err)
            {
                m_log.WriteException("FinalizeImpl", err);
                throw;
            }
            finally
            {
                m_log.WriteFunctionEnd("FinalizeImpl");
            }
        }

        /// <summary>
        /// Follows the same sequence as FinalizeImpl, but a failure is not caught here and is
        /// logged only by Async.
        /// </summary>
        private void DeleteImpl(DeleteArgs args)
        {
            m_log.Write("In DeleteImpl");

            m_databaseHandler.CheckFlagsManager.PurgeOverwriteFlags(args.CheckId);

            using (m_databaseHandler.CheckFlagsManager.CacheCheckData(args.RawCheckDto))
            {
                TxDeleteRequest request = new TxDeleteRequest
                {
                    assignmentIndex = args.AssignmentId,
                    cardNumber = args.CardNumber,
                    dateOfBusiness = m_databaseHandler.GetDOB(),
                    checkID = (int)args.CheckId
                };

                m_loyaltyApi.TxDelete(Guid.NewGuid(), request);
            }
        }

        /// <summary>
        /// An index above zero for the card on the target check means an earlier transfer already
        /// ran, so repeated Transfer calls send the request only once.
        /// </summary>
        private void TransferToDifferentDateOfBussiness(TransferArgs args)
        {
            m_log.Write("In TransferToDifferentDateOfBussiness");

            //Lets see if the loyalty card is already transfered, in that case do not transfer again
            int assignmentIndex = m_databaseHandler.GetAssignmentIndex((int)args.TargetCheckId, args.CardNumber);
            if (assignmentIndex > 0)
            {
                m_log.Write("Card {0} has been already transfered.", TelteBex.Utils.MaskCreditCardNumber(args.CardNumber));
                return;
            }
            else
            {
                m_log.Write("Transfering card {0} from check {1}, DOB {2:yyyy/MM/dd} to check {3}, DOB {4:yyyy/MM/dd}",
                    TelteBex.Utils.MaskCreditCardNumber(args.CardNumber),
                    args.SourceCheckId,
                    args.SourceDateOfBusiness,
                    args.TargetCheckId,
                    args.TargetDateOfBusiness);

                //Send the transfer
                TxTransferRequest request = new TxTransferRequest
                {
                    newAssignmentIndex = assignmentIndex,
                    oldAssignmentIndex = args.AssignmentId,
                    cardNumber = args.CardNumber,
                    newDateOfBusiness = args.TargetDateOfBusiness,
                    newCheckID = (int)args.TargetCheckId,
                    oldDateOfBusiness = args.SourceDateOfBusiness,
                    oldCheckID = (int)args.SourceCheckId,
                };

                // The target index is incremented only after TxTransfer returns; if the call
                // throws, the index stays at zero or below and a later Transfer will try again.
                m_loyaltyApi.TxTransfer(Guid.NewGuid(), request);

                //Increment assignment index for target check
                m_databaseHandler.IncrementAssignmentIndex((int)args.TargetCheckId, args.CardNumber);
            }
        }

        #region helpers

        /// <summary>
        /// A null value yields null bytes; a serialization failure is logged under the type name
        /// and also yields null.
        /// </summary>
        private byte[] SerializeToBytes<T>(T value) where T : class
        {
            if (value == null)
            {
                return null;
            }

            try
            {
                var serializedData = JsonConvert.SerializeObject(value);
                return Encoding.UTF8.GetBytes(serializedData);
            }
            catch (Exception err)
            {
                m_log.WriteException(
                    string.Format("SerializeToBytes<{0}>", value.GetType().Name),
                    err);
            }

            return null;
        }

        /// <summary>
        /// Null data or a parse failure returns default(T), which is null for the reference types
        /// read here, and the JSON text "null" deserializes to null as well.
        /// </summary>
        private T DeserializeFromBytes<T>(byte[] data) where T : new()
        {
            if (data != null)
            {
                try
                {
                    var serializedData = Encoding.UTF8.GetString(data);
                    return JsonConvert.DeserializeObject<T>(
                        serializedData);
                }
                catch (Exception err)
                {
                    m_log.WriteException(
                        string.Format("DeserializeFromBytes<{0}>", typeof(T).Name),
                        err);
                }
            }

            return default(T);
        }
        #endregion
    }
}
