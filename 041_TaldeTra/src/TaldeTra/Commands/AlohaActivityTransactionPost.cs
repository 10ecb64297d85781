/*
 * Posts loyalty transactions for a check, and only when three gates hold: the check has a
 * "TCNumber" attribute, it has an entry for the configured OpenItemId, and it has no "TCTran"
 * attribute yet. Execute then loads cached attributes into the fields. It runs
 * CalculatePointsAndAmounts before PostTransaction, because posting reads the point and amount
 * fields that the calculation fills. PostTransaction first calls CheckTeamCard, then posts online
 * or queues the request for store-and-forward. Whatever happens inside the try, the finally block
 * writes "TCTran" and prints a footer on the closing receipt.
 */
using TelteBex;
using AtgConnect;
using RalreTia;
using SyvaTix;
using TaldeTra.Configuration;
using TaldeTra.Pos;
using static TaldeTra.Debout;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TaldeTra.Commands
{
    /// <summary>
    /// <see cref="AlohaActivityTransactionPost"/> command.
    /// LoyaltyClient will try to find a check attribute "TCNumber".
    /// When found, LoyaltyClient will try to read the following check data:
    /// * All {entries}
    /// * All {categories}
    /// * All {attributes}
    /// * All {comps}
    /// LoyaltyClient will then post the following transactions:
    /// * Award check {categories}
    /// * Redeem points
    /// Upon successful or unsuccessful transactions LoyaltyClient will add the following attributes:
    /// * TeamCard check success.
    /// * TeamCard customer name.
    /// * TeamCard point balance.
    /// * TeamCard transaction complete.
    /// </summary>
    public class AlohaActivityTransactionPost : AlohaActivityCommand
    {
        /// <summary>
        /// Per-check state that the private methods share. Much of it is mirrored in check
        /// attributes so that a later run can restore it.
        /// </summary>
        private int m_CheckId;
        private string m_TeamCardNumber;
        private string m_TeamCardCustomerName;
        private int m_TeamCardBalance;
        /// <summary>
        /// True once the card check has succeeded, either restored from "TCCheck" or set by
        /// CheckTeamCard. It decides between online posting and queueing, and whether the printed
        /// name and balance show or read "N/A".
        /// </summary>
        private bool m_TeamCardCheckSuccess;
        private bool m_TeamCardTransactionPostSuccess;
        /// <summary>
        /// Set on every path through the try block. StoreTransactionPostResult and PrintCheck both
        /// read it.
        /// </summary>
        private ETeamCardResult m_TeamCardTransactionPostResult;
        private double m_TeamCardAwardPoints;
        private double m_TeamCardAwardAmount;
        private double m_TeamCardRedeemPoints;
        private double m_TeamCardRedeemAmount;

        public AlohaActivityTransactionPost(int checkId, AlohaPosClient alohaPosClient,
            TeamCardLoyaltyController loyaltyController, AlohaViewsController viewsController,
            AlohaPrintingController printingController)
            : base(alohaPosClient, loyaltyController, viewsController, printingController)
        {
            m_CheckId = checkId;
        }

        public override void Execute()
        {
            Log.Write("AlohaActivityTransactionPost: Execute");

            // First gate: with no card number stored on the check there is nothing to post.
            // CheckTeamCard deletes this attribute after a permanent failure, so later runs stop
            // here.
            if (!m_AlohaPosClient.TryGetCheckAttribute(m_CheckId, "TCNumber",
                out m_TeamCardNumber))
            {
                Log.Write("AlohaActivityTransactionPost: Execute - TeamCard number attribute no found");
                return;
            }

            var teamCardTransactionFeeProduct = AtgSettings.Instance.GetClientServiceProviderSetting("TeamCard");
            var openItemId = teamCardTransactionFeeProduct.GetIntValue("OpenItemId");
            // Second gate: the check must contain an entry whose item id equals the "TeamCard"
            // provider's OpenItemId setting. Entries without Itemdata are skipped rather than
            // throwing.
            var teamCardTransactionFeeIsFound =
                m_AlohaPosClient.GetCheckEntries(m_CheckId, false)
                    .Any(e => e.Itemdata != null && e.Itemdata.Id == openItemId);

            if (!teamCardTransactionFeeIsFound)
            {
                Log.Write("AlohaActivityTransactionPost: Execute - TeamCard open item not found");
                return;
            }

            // Third gate: once "TCTran" has been written, later runs end here whatever value it
            // holds. This keeps one check from being posted twice.
            if (m_AlohaPosClient.TryGetCheckAttribute(m_CheckId, "TCTran",
                out m_TeamCardTransactionPostSuccess))
            {
                Log.Write("AlohaActivityTransactionPost: Execute - TeamCard post result attribute found");
                return;
            }

            // Optional attributes
            m_AlohaPosClient.TryGetCheckAttribute(m_CheckId, "TCCheck",
                out m_TeamCardCheckSuccess);
            m_AlohaPosClient.TryGetCheckAttribute(m_CheckId, "TCName",
                out m_TeamCardCustomerName);
            m_AlohaPosClient.TryGetCheckAttribute(m_CheckId, "TCBalance",
                out m_TeamCardBalance);

            // An exception from the calculation or the post, such as more than one matching redeem
            // comp, becomes Fail. These early returns happen before the try, so they skip the
            // finally block and nothing is stored or printed.
            try
            {
                CalculatePointsAndAmounts();
                m_TeamCardTransactionPostResult = PostTransaction();
            }
            catch (Exception tException)
            {
                m_TeamCardTransactionPostResult = ETeamCardResult.Fail;
                Log.WriteException("AlohaActivityTransactionPost: Execute", tException);
            }
            finally
            {
                // Stores the result before printing. PrintCheck swallows its own exceptions, so a
                // print failure cannot stop "TCTran" from being written.
                StoreTransactionPostResult();
                PrintCheck();
            }
        }

        /// <summary>
        /// Adds this check's award points and amount to any totals already stored on the check.
        /// Redeem points and amount are only ever restored from attributes here. They stay 0 on a
        /// new instance when the check has no redeem comp.
        /// </summary>
        private void CalculatePointsAndAmounts()
        {
            Log.Write("AlohaActivityTransactionPost: CalculatePointsAndAmounts");
            var checkEntries = m_AlohaPosClient.GetCheckEntries(m_CheckId, true);
            var categories = m_AlohaPosClient.GetCategories();
            var teamCardRedeemProduct = AtgSettings.Instance.GetClientServiceProviderSetting("TeamCard");
            var compId = teamCardRedeemProduct.GetIntValue("CompId");
            // SingleOrDefault throws if two comps of the configured CompId are on the check.
            // Execute catches that and the result becomes Fail.
            var redeemComp = m_AlohaPosClient.GetCheckComps(m_CheckId)
                .SingleOrDefault(c => c.CompType.Id == compId);
            var redeemEntriesId = new List<int>();

            if (redeemComp != null)
            {
                redeemEntriesId.AddRange(redeemComp.EntryIds);
                // Redeem already set, just increase
                m_AlohaPosClient.TryGetCheckAttribute(m_CheckId, "TCAPoints",
                    out m_TeamCardAwardPoints);
                m_AlohaPosClient.TryGetCheckAttribute(m_CheckId, "TCAAmount",
                    out m_TeamCardAwardAmount);
                m_AlohaPosClient.TryGetCheckAttribute(m_CheckId, "TCRPoints",
                    out m_TeamCardRedeemPoints);
                m_AlohaPosClient.TryGetCheckAttribute(m_CheckId, "TCRAmount",
                    out m_TeamCardRedeemAmount);
            }

            // Entries covered by the redeem comp are removed, so redeemed items never also earn
            // award points.
            var redeemEntries = checkEntries.Where(e => redeemEntriesId.Contains(e.Id));
            var remainingCheckEntries = checkEntries.Except(redeemEntries);
            var awardClassedCheckEntries = m_LoyaltyController.FilterAwardCheckEntries(remainingCheckEntries, categories);
            // The restored total is added first and then truncated. For example, a stored 10 plus
            // a calculated 7.8 gives 17.
            m_TeamCardAwardPoints = Math.Truncate(m_TeamCardAwardPoints +
                                                  m_LoyaltyController.CalculateAwardPoints(awardClassedCheckEntries,
                                                    categories));
            m_TeamCardAwardAmount += awardClassedCheckEntries.Sum(e => e.Amt);
        }

        /// <summary>
        /// Returns Success, Offline or Fail. Offline means the request was queued for later, or the
        /// card could not be checked because of a temporary error.
        /// </summary>
        private ETeamCardResult PostTransaction()
        {
            Log.Write("AlohaActivityTransactionPost: PostTransaction");
            // An Offline card check falls through. Because m_TeamCardCheckSuccess is then still
            // false, the request is queued below.
            if (CheckTeamCard() == ETeamCardResult.Fail)
            {
                return ETeamCardResult.Fail;
            }

            // The casts truncate, so values below 1 count as zero. The check is then Success with
            // no request sent.
            if ((int)m_TeamCardAwardPoints == 0 && (int)m_TeamCardRedeemPoints == 0)
            {
                return ETeamCardResult.Success;
            }

            var postTransactionsRequest = CreatePostTransactionRequest();

            // No confirmed card check means the card was not reachable. The request is queued and
            // the server is not contacted.
            if (!m_TeamCardCheckSuccess)
            {
                // No check
                m_LoyaltyController.StoreAndForwardPostTransactions(postTransactionsRequest);
                return ETeamCardResult.Offline;
            }

            var postTransactionResponse = m_LoyaltyController.PostTransactions(postTransactionsRequest);

            switch (postTransactionResponse.Result)
            {
                case ETeamCardResult.Success:
                case ETeamCardResult.Offline:
                    // Not FailedUnsuccessful
                    m_TeamCardBalance += (int)m_TeamCardAwardPoints - (int)m_TeamCardRedeemPoints;
                    m_AlohaPosClient.SetCheckAttribute(m_CheckId, "TCBalance", m_TeamCardBalance);

                    if (postTransactionResponse.Result == ETeamCardResult.Offline)
                    {
                        // Saving request for later
                        m_LoyaltyController.StoreAndForwardPostTransactions(postTransactionsRequest);
                    }
                    break;
                case ETeamCardResult.Fail:
                    if (postTransactionResponse.ErrorCode != null)
                    {
                        // Error codes in the configured temporary list queue the request and
                        // report Offline. In this path the cached balance is not changed.
                        if (SyvaTix.Settings.TeamCardTemporaryErrorCodes.Contains(postTransactionResponse.ErrorCode.Value))
                        {
                            m_LoyaltyController.StoreAndForwardPostTransactions(postTransactionsRequest);
                            return ETeamCardResult.Offline;
                        }
                    }

                    // Any other failure shows the code and description to the user, and Fail is
                    // returned.
                    var message = m_ViewsController.CreateMessageBox("TeamCard server error.", postTransactionResponse.ErrorCode + ":" + postTransactionResponse.ErrorDescription);
                    message.Show();
                    break;
            }

            return postTransactionResponse.Result;
        }

        /// <summary>
        /// Skips the server call when "TCCheck" was already true on the check.
        /// </summary>
        private ETeamCardResult CheckTeamCard()
        {
            Log.Write("AlohaActivityTransactionPost: CheckTeamCard");
            if (m_TeamCardCheckSuccess)
            {
                return ETeamCardResult.Success;
            }

            var checkCardRequest = new TeamCardCheckRequest { CardNumber = m_TeamCardNumber };

            var checkCardResponse = m_LoyaltyController.CheckCard(checkCardRequest);

            switch (checkCardResponse.Result)
            {
                case ETeamCardResult.Success:
                    // Name, balance and the success flag are written to the check, so a later run
                    // skips the server call.
                    m_TeamCardCheckSuccess = true;
                    m_AlohaPosClient.SetCheckAttribute(m_CheckId, "TCCheck", true);
                    m_TeamCardCustomerName = checkCardResponse.CustomerName;
                    m_AlohaPosClient.SetCheckAttribute(m_CheckId, "TCName", m_TeamCardCustomerName);
                    m_TeamCardBalance = checkCardResponse.Balance;
                    m_AlohaPosClient.SetCheckAttribute(m_CheckId, "TCBalance", m_TeamCardBalance);
                    break;
                case ETeamCardResult.Fail:
                    if (checkCardResponse.ErrorCode != null)
                    {
                        if (SyvaTix.Settings.TeamCardTemporaryErrorCodes.Contains(checkCardResponse.ErrorCode.Value))
                        {
                            // A temporary error keeps the card number, so the check can be tried
                            // again.
                            return ETeamCardResult.Offline;
                        }
                    }
                    // On a permanent failure the card number is removed from the check, so later
                    // Execute calls stop at the first gate.
                    m_TeamCardNumber = string.Empty;
                    m_AlohaPosClient.DeleteCheckAttribute(m_CheckId, "TCNumber");

                    var message = m_ViewsController.CreateMessageBox("TeamCard server error.", checkCardResponse.ErrorCode + ":" + checkCardResponse.ErrorDescription);
                    message.Show();
                    break;
            }

            return checkCardResponse.Result;
        }

        /// <summary>
        /// Builds one or two transactions, adding award and redeem only when their value is
        /// positive. Both share one transaction id and timestamp. The id is the "DOB" setting, a
        /// dash and the check's human-readable id.
        /// </summary>
        private TeamCardPostTransactionsRequest CreatePostTransactionRequest()
        {
            Log.Write("AlohaActivityTransactionPost: CreatePostTransactionRequest");
            var transactions = new List<TeamCardTransaction>();
            var now = DateTime.Now;
            var transactionId = string.Format("{0}-{1}",
                AtgSettings.Instance.AlohaIniSettings.GetStringValue("DOB"),
                (int) Utils.GetHumanReadableId(m_CheckId));

            if (m_TeamCardAwardPoints > 0)
            {
                transactions.Add(new TeamCardTransaction
                {
                    CardNumber = m_TeamCardNumber,
                    TransactionId = transactionId,
                    TransactionType = ETeamCardTransactionType.Award,
                    TransactionPoints = (int) m_TeamCardAwardPoints,
                    TransactionAmount = m_TeamCardAwardAmount,
                    TransactionDateTime = now
                });
            }

            if (m_TeamCardRedeemPoints > 0)
            {
                transactions.Add(new TeamCardTransaction
                {
                    CardNumber = m_TeamCardNumber,
                    TransactionId = transactionId,
                    TransactionType = ETeamCardTransactionType.Redeem,
                    TransactionPoints = (int) m_TeamCardRedeemPoints,
                    TransactionAmount = m_TeamCardRedeemAmount,
                    TransactionDateTime = now
                });
            }

            var postTransactionsRequest = new TeamCardPostTransactionsRequest
            {
                TransactionArray = transactions.ToArray()
            };
            return postTransactionsRequest;
        }

        /// <summary>
        /// Loads the print XML stored for the check and picks a footer template by result. The
        /// "Printing" setting can override each template, and the built-in text is used otherwise.
        /// </summary>
        private void PrintCheck()
        {
            Log.Write("AlohaActivityTransactionPost: PrintCheck");
            try
            {
                var afterCloseXml = m_PrintingController.LoadPrintXml(m_CheckId);
                var footers = string.Empty;
                var printing = AtgSettings.Instance.GetClientServiceProviderSetting("TeamCard").GetSettingByKey("Printing");
                switch (m_TeamCardTransactionPostResult)
                {
                    case ETeamCardResult.Success:
                        footers = printing != null ? printing.GetStringValue("Footer.Success", "$NewLine$TEAMCARD$NewLine$Card number: $TeamCardNumber$$NewLine$Name: $TeamCardName$$NewLine$Points awarded: $TeamCardAwardPoints$, points redeemed: $TeamCardRedeemPoints$$NewLine$Balance: $TeamCardBalance$") : "$NewLine$TEAMCARD$NewLine$Card number: $TeamCardNumber$$NewLine$Name: $TeamCardName$$NewLine$Points awarded: $TeamCardAwardPoints$, points redeemed: $TeamCardRedeemPoints$$NewLine$Balance: $TeamCardBalance$";
                        break;
                    case ETeamCardResult.Offline:
                        footers = printing != null ? printing.GetStringValue("Footer.Offline", "$NewLine$TEAMCARD$NewLine$Your discount will be$NewLine$processed as soon as possible.$NewLine$Please retain as proof of applicable discount.$NewLine$Card number: $TeamCardNumber$$NewLine$Name: $TeamCardName$$NewLine$Balance: $TeamCardBalance$, Points to award: $TeamCardAwardPoints$") : "$NewLine$TEAMCARD$NewLine$Your discount will be$NewLine$processed as soon as possible.$NewLine$Please retain as proof of applicable discount.$NewLine$Card number: $TeamCardNumber$$NewLine$Name: $TeamCardName$$NewLine$Balance: $TeamCardBalance$, Points to award: $TeamCardAwardPoints$";
                        break;
                    case ETeamCardResult.Fail:
                        footers = printing != null ? printing.GetStringValue("Footer.Fail", "$NewLine$TEAMCARD$NewLine$There was en error in processing the transaction.$NewLine$No points will be awarded or redeemed.") : "$NewLine$TEAMCARD$NewLine$There was en error in processing the transaction.$NewLine$No points will be awarded or redeemed.";
                        break;
                }

                var footersXml = string.Empty;
                var separator = new[] { "$NewLine$" };
                // Splitting on "$NewLine$" keeps empty pieces. So the templates' leading
                // "$NewLine$" gives ["", "TEAMCARD", …], and the empty first piece prints as a
                // blank centered line. For a result not listed above, the footer is empty and
                // gives one blank line.
                var footersData = footers.Split(separator, StringSplitOptions.None);

                foreach (var footerXml in footersData.Select(line => "<PRINTCENTERED>" + line + "</PRINTCENTERED>"))
                {
                    footersXml += footerXml;
                }

                // Name and balance print "N/A" unless the card check succeeded. Points are
                // formatted from the double fields.
                footersXml = footersXml
                    .Replace("$TeamCardNumber$", m_TeamCardNumber)
                    .Replace("$TeamCardName$", m_TeamCardCheckSuccess ? m_TeamCardCustomerName : "N/A")
                    .Replace("$TeamCardBalance$", m_TeamCardCheckSuccess ? m_TeamCardBalance.ToString() : "N/A")
                    .Replace("$TeamCardAwardPoints$", m_TeamCardAwardPoints.ToString())
                    .Replace("$TeamCardRedeemPoints$", m_TeamCardRedeemPoints.ToString());

                // The footer is inserted right after the check-closed marker. If the marker is
                // absent, Replace changes nothing and the receipt prints without a footer.
                afterCloseXml = afterCloseXml.Replace("<PRINTCENTERED>--- Check Closed ---</PRINTCENTERED>", "<PRINTCENTERED>--- Check Closed ---</PRINTCENTERED>" + footersXml);

                m_PrintingController.Print(afterCloseXml);
                // The stored print XML is deleted only after Print returns without throwing.
                m_PrintingController.DeletePrintXml(m_CheckId);
            }
            catch (Exception exception)
            {
                Log.WriteException("AlohaActivityTransactionPost: PrintCheck", exception);
            }
        }

        private void StoreTransactionPostResult()
        {
            Log.Write("AlohaActivityTransactionPost: StoreTransactionPostResult");
            try
            {
                // Only Success stores true. Offline and Fail store false, which still ends later
                // runs at the "TCTran" gate in Execute.
                m_TeamCardTransactionPostSuccess = m_TeamCardTransactionPostResult == ETeamCardResult.Success;
                m_AlohaPosClient.SetCheckAttribute(m_CheckId, "TCTran", m_TeamCardTransactionPostSuccess);
            }
            catch (Exception exception)
            {
                Log.WriteException("AlohaActivityTransactionPost: StoreTransactionPostResult", exception);
            }
        }
    }
}
