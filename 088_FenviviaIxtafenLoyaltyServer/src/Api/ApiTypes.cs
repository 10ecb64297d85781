/*
 * Holds the data shapes exchanged with the loyalty service and turns an assignment response into
 * print markup for a check. AssembleFrom in CheckTextProcessor checks its inputs and indexes each
 * check item's discounted price. It then hands the deserialized rewards to processRewards, which
 * accepts or rejects each one against that shared price index and a running Acceptance record.
 * Outcomes, discount lines and reward text flow back through ref parameters and the Acceptance
 * instance. AssembleFrom then wraps greeting, discount and voucher text into tagged strings.
 * Room-credit cards, marked by a leading asterisk, skip reward processing and print only a claim
 * line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Fenvivia.Ixtafen.Loyalty.Server.Exceptions;

namespace Fenvivia.Ixtafen.Loyalty.Server.Api
{
    #region SmartReward
    /// <summary>
    /// Describes a reward tier a member can claim, with creation and eligibility dates that are
    /// null until assigned.
    /// </summary>
    public class AvailableSmartReward
    {
        private int rewardProgramIdField;
        private int tierIdField;
        private string tierNameField;
        private System.Nullable<System.DateTime> createDateField;
        private System.Nullable<System.DateTime> eligibleDateField;
        public int rewardProgramId
        {
			get { return this.rewardProgramIdField; }
			set { this.rewardProgramIdField = value; }
		}
        public int tierId
        {
			get { return this.tierIdField; }
			set { this.tierIdField = value; }
		}
        public string tierName
        {
			get { return this.tierNameField; }
			set { this.tierNameField = value; }
		}
        public System.Nullable<System.DateTime> createDate
        {
			get { return this.createDateField; }
			set { this.createDateField = value; }
		}
        public System.Nullable<System.DateTime> eligibleDate
        {
			get { return this.eligibleDateField; }
			set { this.eligibleDateField = value; }
		}
    }

    /// <summary>
    /// Plain record of one applied reward, keyed by its rewardProgramID, hstRewardProgramID, tierID
    /// and iteration, with the discount it gave.
    /// </summary>
    public sealed class AcceptedReward
    {
        private decimal discountAmountField;
        private long hstRewardProgramIDField;
        private long iterationField;
        private long rewardProgramIDField;
        private long tierIDField;
        
        public decimal discountAmount
        {
			get { return this.discountAmountField; }
			set { this.discountAmountField = value; }
		}
        
        public long hstRewardProgramID
        {
			get { return this.hstRewardProgramIDField; }
			set { this.hstRewardProgramIDField = value; }
		}
        
        public long iteration
        {
			get { return this.iterationField; }
			set { this.iterationField = value; }
		}
        
        public long rewardProgramID
        {
			get { return this.rewardProgramIDField; }
			set { this.rewardProgramIDField = value; }
		}
        
        public long tierID
        {
			get { return this.tierIDField; }
			set { this.tierIDField = value; }
		}
    }
    /// <summary>
    /// Pairs a check item with the amount a reward wants to take off it; processRewards reads these
    /// from each reward's checkItemDiscounts list.
    /// </summary>
    public sealed class CheckItemDiscount
    {
        
        private int checkItemIDField;
        
        private decimal discountField;
        
        public int checkItemID
        {
			get { return this.checkItemIDField; }
			set { this.checkItemIDField = value; }
		}
        
        public decimal discount
        {
			get { return this.discountField; }
			set { this.discountField = value; }
		}
    }
    
    #endregion
    
    //
    // assignment text // rewards
    //
    #region CheckTextProcessor
    
    public static class CheckTextProcessor
    {
        /// <summary>
        /// Printed line width in characters; processRewards pads each discount line so the tier
        /// name sits on the left and the amount ends at this width.
        /// </summary>
        private const int lineLength = 40;

        /// <summary>
        /// A pending price for one check item. It is held back until every item of the reward has
        /// passed its checks, so a rejected reward never changes the price index.
        /// </summary>
        private struct FQ_PriceChange
        {
            public long checkItemID;
            public decimal newPrice;
        }
        /// <summary>
        /// Collects the outcome of one assignment: accepted and rejected rewards, plus two text
        /// buffers. Voucher text opens with a &lt;VOUCHERS&gt; tag and Complete closes it, so
        /// Complete must be the last write. Check text starts null and grows only from accepted
        /// rewards not printed on a voucher.
        /// </summary>
        private class Acceptance
        {
            private DateTime m_dateOfBusiness;
            private int m_checkID;
            private string m_cardNumber;
            private int m_assignmentIndex;

            private string m_rewardVoucherText;
            private string m_rewardCheckText;
            private List<RewardAccepted> m_rewardsAccepted = new List<RewardAccepted>();
            private List<RewardRejected> m_rewardsRejected = new List<RewardRejected>();
            private bool m_autoAssign = false;
            
            public Acceptance(DateTime dateOfBusiness, int checkID, string cardNumber, int assignmentIndex)
            {
                m_dateOfBusiness = dateOfBusiness;
                m_checkID = checkID;
                m_cardNumber = cardNumber;
                m_assignmentIndex = assignmentIndex;

                m_rewardVoucherText = "<VOUCHERS>";
            }
            /// <summary>
            /// Used by processRewards to enforce the maximum number of rewards that may be
            /// accepted.
            /// </summary>
            public long CountRewardsAccepted()
            {
                return m_rewardsAccepted.Count();
            }
            /// <summary>
            /// Records the reward and routes its text: printOnVoucher true appends it to the
            /// voucher buffer, false to the check buffer. Appending to a null string in C# yields
            /// just the appended text, so the first check text needs no initial value.
            /// </summary>
            public void AddRewardAccepted(long rewardProgramID, long hstRewardProgramID, long tierID, long iteration,
                                          decimal totalDisc, string voucherText, bool printOnVoucher)
            {
                RewardAccepted accepted;

                accepted.rewardProgramID = (uint) rewardProgramID;
                accepted.hstRewardProgramID = (uint) hstRewardProgramID;
                accepted.tierID = (uint) tierID;
                accepted.iteration = (uint) iteration;
                accepted.discountAmount = (double) totalDisc; 

                m_rewardsAccepted.Add(accepted);

                if (printOnVoucher)
                    m_rewardVoucherText += voucherText;
                else
                    m_rewardCheckText += voucherText;
            }
            /// <summary>
            /// Only the list records the rejection; no text is added to either buffer.
            /// </summary>
            public void AddRewardRejected(long rewardProgramID, long hstRewardProgramID, long tierID, long iteration,
                                          string rejectionReason)
            {
                RewardRejected rejected;

                rejected.rewardProgramID = (uint) rewardProgramID;
                rejected.hstRewardProgramID = (uint) hstRewardProgramID;
                rejected.tierID = (uint) tierID;
                rejected.iteration = (uint) iteration;
                rejected.rejectionReason = rejectionReason;

                m_rewardsRejected.Add(rejected);
            }
            /// <summary>
            /// Returns null if no accepted reward sent its text to the check; concatenating null
            /// into the greeting adds nothing.
            /// </summary>
            public string GetRewardCheckText()
            {
                return m_rewardCheckText;
            }
            public void AddVoucherText(string voucherText)
            {
                m_rewardVoucherText += voucherText;
            }
            public void AutoAssign()
            {
                m_autoAssign = true;
            }
            /// <summary>
            /// Closes the voucher tag; any text added after this call would land outside it.
            /// </summary>
            public void Complete()
            {
                m_rewardVoucherText += "</VOUCHERS>";
            }
            public string GetRewardVoucherText()
            {
                return m_rewardVoucherText;
            }
        }

        /// <summary>
        /// Builds member, check and voucher text from a request/response pair and the rewards to
        /// apply. Throws ArgumentNullException when either argument is null or the response has no
        /// card number. rewardRejected is an input that processRewards may also set. When it is
        /// true at the end, the rejected head and tail texts are used and discount lines are
        /// dropped. autoAssign only marks the Acceptance and changes none of the returned text.
        /// </summary>
        public static AssignmentText AssembleFrom(
            TxAssignRequest sourceRequest, TxAssignResponse sourceResponse,
            List<RewardDetails> acceptedRewards,            // result of TxBonusPlanInfo.DeserializeRewards()
            bool rewardRejected, bool autoAssign)           
        {
            string  greeting = "";
            string  headCheckText = "";
            string  headCheckTextRejected = "";

            bool roomCredit  = false;
            bool printRewardCheckText = false;

            string discountText = "";

            string memberText = "";
            string tailCheckText = "";
            string tailCheckTextRejected = "";
            string rewardText = "";
            string checkText = "";
            
            StringBuilder buffer = new StringBuilder();
            Acceptance acceptance;
            bool rewardCheckTextPrinted = false;
            long maximumRewardsToAccept = 0;
            string voucherText = "";

            if (sourceResponse == null) throw  new ArgumentNullException("sourceResponse");
            if (sourceRequest == null) throw new ArgumentNullException("sourceRequest");
            if (string.IsNullOrEmpty(sourceResponse.cardNumber)) throw new ArgumentNullException("sourceResponse.cardNumber");

            // A card number beginning with "*" marks a room credit: no head text and no reward
            // processing, only a website prompt and a claim line.
            roomCredit = sourceResponse.cardNumber.StartsWith("*");
            maximumRewardsToAccept = roomCredit ? 0 : sourceResponse.maximumRewardsToAccept;

            // Built once and shared with processRewards, which lowers entries as rewards are
            // accepted, so later rewards discount from already reduced prices.
            Dictionary<int, decimal> priceByCheckItemId = BuildPriceIndex(sourceRequest);

            if (roomCredit)
            {
                greeting += "Please visit our web site and enter the code below to receive your credit.";
            }
            else
            {
                headCheckText = sourceResponse.headCheckText;
                // An empty rejected head text falls back to the normal head text; the same
                // fallback is applied to the tail text further down.
                if (string.IsNullOrEmpty(sourceResponse.rejectedHeadCheckText))
                    headCheckTextRejected = headCheckText;
                else
                    headCheckTextRejected = sourceResponse.rejectedHeadCheckText;
            }

            acceptance = new Acceptance(
                sourceRequest.dateOfBusiness, sourceRequest.checkID, 
                sourceRequest.cardNumber, sourceRequest.assignmentIndex);

            // Extract Rewards Earned Section
            printRewardCheckText = false;

            if (!roomCredit)
                printRewardCheckText = sourceResponse.printRewardCheckText;

            // Header for the rewards-earned section; processRewards appends each accepted reward's
            // checkText after it.
            if (printRewardCheckText)
                rewardText = 
                    "<PRINTLINE></PRINTLINE>\r\n"
                    + "<PRINTSTYLE><CPI>1</CPI><STYLE>4</STYLE></PRINTSTYLE>\r\n"
                    + "<RED>0</RED>\r\n"
                    + "<PRINTLINE>Reward earned for current visit:</PRINTLINE>\r\n"
                    + "<PRINTSTYLE><CPI>1</CPI><STYLE>0</STYLE></PRINTSTYLE><RED>0</RED>";

            voucherText = sourceResponse.voucherText;

            if (!roomCredit)
            {
                processRewards(sourceResponse.maximumRewardsToAccept, acceptance, buffer,
                               ref discountText, priceByCheckItemId, acceptedRewards, printRewardCheckText,
                               ref rewardCheckTextPrinted, ref rewardRejected, ref rewardText);

                // If the header is printed but no accepted reward added text, "None" closes the
                // section so it is not left empty.
                if (printRewardCheckText && !rewardCheckTextPrinted)
                {
                    rewardText += "<PRINTLINE>None</PRINTLINE>";
                }

                memberText = sourceResponse.memberText;
                tailCheckText = sourceResponse.tailCheckText;
                if (string.IsNullOrEmpty(sourceResponse.rejectedTailCheckText))
                    tailCheckTextRejected = tailCheckText;
                else
                    tailCheckTextRejected = sourceResponse.rejectedTailCheckText;

                // If any reward was rejected, whether flagged by the caller or by processRewards,
                // the greeting uses the rejected head and tail texts. In that case the discount
                // lines are also removed from the check.
                if (rewardRejected)
                {
                    greeting = greeting + headCheckTextRejected + rewardText + tailCheckTextRejected;
                    discountText = "";
                }
                else
                {
                    greeting = greeting + headCheckText + rewardText + tailCheckText;
                }

                // Appended after the tail text, so reward texts meant for the check follow the
                // main greeting.
                greeting += acceptance.GetRewardCheckText();

                // With printAsVoucher, discount lines stay on the check and the greeting moves
                // into a separate voucher print document.
                if (sourceResponse.printAsVoucher)
                {
                    checkText += "<COMMANDS>" + discountText + "</COMMANDS>";

                    if (!string.IsNullOrEmpty(greeting))
                    {
                        // don't bother with an empty voucher

                        string voucherContent =
                            "<PRINT>"
                            + "<DOCTYPE>57</DOCTYPE>"
                            + "<COMMANDS>"
                            + "<PRINTCENTERED>~*FenviviaXML_KEYWORD UNITNAME*~</PRINTCENTERED>"
                            + "<PRINTCENTERED>~*FenviviaXML_KEYWORD ADDRESS1*~</PRINTCENTERED>"
                            + "<PRINTCENTERED>~*FenviviaXML_KEYWORD ADDRESS2*~</PRINTCENTERED>"
                            + "<PRINTCENTERED>~*FenviviaXML_KEYWORD PHONE*~</PRINTCENTERED>"
                            + "<PRINTCENTERED>Table " + sourceRequest.checkDetail.tableDefID + "</PRINTCENTERED>"
                            + "<PRINTCENTERED>" + sourceRequest.checkID.ToString() + "</PRINTCENTERED>"
                            + "<PRINTCENTERED>" + sourceRequest.checkDetail.employeeNickname + "</PRINTCENTERED>"
                            + "<PRINTCENTERED>~*FenviviaXML_KEYWORD LocalSystemTime*~</PRINTCENTERED>"
                            + "<LINEFEED>2</LINEFEED>"
                            + greeting
                            + "<LINEFEED>5</LINEFEED>"
                            + "</COMMANDS>"
                            + "</PRINT>";

                        // This greeting voucher is added before the response's own voucher text,
                        // which is appended later on both paths.
                        acceptance.AddVoucherText(voucherContent);
                    }
                }
                else // print on the check...
                {
                    // A blank line separates discount lines from the greeting, and it is added
                    // only when there are discounts.
                    if (discountText.Length != 0)
                    {                        
                        discountText += "<PRINTLINE></PRINTLINE>";
                    }
                    // print the rewards earned and adjustment amount text on the check.
                    checkText += "<COMMANDS>" + discountText + greeting + "</COMMANDS>";
                }

                if (autoAssign)
                {
                    acceptance.AutoAssign();
                }
            }
            else
            {
                // Claim ID is the response's card number without its first character, e.g. "*AB12"
                // gives "Claim ID: AB12".
                memberText = "Claim ID: " + sourceResponse.cardNumber.Substring(1);
                // The room-credit greeting is the website prompt, a blank line, then the claim
                // line; it goes only to the check.
                greeting += "<PRINTLINE></PRINTLINE>" + "<PRINTLINE>" + memberText + "</PRINTLINE>";
                checkText = "<COMMANDS>" + greeting + "</COMMANDS>";
            }

            // Runs on both paths, after any greeting voucher. Complete must come after it so the
            // closing tag ends the voucher text.
            acceptance.AddVoucherText(voucherText);
            acceptance.Complete();

            // MemberText is the response's member text on the reward path and the claim line for
            // room credits.
            AssignmentText result = new AssignmentText
                                    {
                                        MemberText = memberText,
                                        CheckText  = checkText,
                                        VoucherText = acceptance.GetRewardVoucherText()
                                    };

            // remove empty voucher
            if (result.VoucherText.Equals("<VOUCHERS></VOUCHERS>"))
                result.VoucherText = "";
            return result;
        }

        /// <summary>
        /// Result of AssembleFrom. VoucherText is an empty string when no voucher content was
        /// added, and MemberText is null if the response's member text is null.
        /// </summary>
        public struct AssignmentText
        {
            public string MemberText;
            public string CheckText;
            public string VoucherText;
        }

        /// <summary>
        /// Maps each check item ID to its discountPrice. A repeated ID makes Dictionary.Add throw
        /// ArgumentException, and a null checkDetail or item list throws before any reward is
        /// examined.
        /// </summary>
        private static Dictionary<int, decimal> BuildPriceIndex(TxAssignRequest sourceRequest)
        {
            var index = new Dictionary<int, decimal>();

            foreach (CheckItem item in sourceRequest.checkDetail.checkItems)
            {
                index.Add(item.checkItemID, item.discountPrice);
            }

            return index;
        }

        /// <summary>
        /// Stored form of an accepted reward; AddRewardAccepted casts the IDs to uint and the
        /// amount to double.
        /// </summary>
        private struct RewardAccepted
        {
            public uint rewardProgramID;
            public uint hstRewardProgramID;
            public uint tierID;
            public uint iteration;
            public double discountAmount;
        }
        
        /// <summary>
        /// Stored form of a rejected reward, keeping the rejection exception's message as the
        /// reason.
        /// </summary>
        private struct RewardRejected
        {
            public uint rewardProgramID;
            public uint hstRewardProgramID;
            public uint tierID;
            public uint iteration;
            public string rejectionReason;
        }
        
        /// <summary>
        /// Walks the rewards in order and accepts or rejects each one. Rejections are raised as
        /// EFreqApiRewardRejectionException inside the loop and caught per reward, so one rejection
        /// does not stop the others. Any other exception, such as a missing price key, leaves this
        /// method and AssembleFrom. Accepted Percent and Amount rewards lower prices in the shared
        /// index and append a discount line to discountText. When printRewardCheckText is set, each
        /// accepted reward also adds its checkText to rewardText.
        /// </summary>
        private static void processRewards(long maximumRewardsToAccept,
                                            Acceptance       acceptance,
                                            StringBuilder    buffer,
                                            ref string       discountText,
                                            Dictionary<int, decimal> priceByCheckItemID,
                                            List<RewardDetails> rewards,
                                            bool printRewardCheckText,
                                            ref bool rewardCheckTextPrinted,
                                            ref bool rewardRejected,
                                            ref string rewardText)
        {
            foreach (RewardDetails reward in rewards)
            {
                try
                {
                    if (reward.autoRejectReward)
                        throw new EFreqApiRewardRejectionException("Reward is held pending Profile Registration.");
                    
                    // A cap of 0 means no limit. With a cap of 2, two rewards are already counted
                    // when the third arrives, so the third and every later reward are rejected.
                    if (maximumRewardsToAccept > 0 && acceptance.CountRewardsAccepted() >= maximumRewardsToAccept)
                        throw new EFreqApiRewardRejectionException("Exceeded maximum number of rewards to accept.");

                    // Stays 0 for reward types other than Percent and Amount, which are accepted
                    // with no price change and no discount line.
                    decimal totalAdjustment = 0;

                    if (reward.rewardType == RewardType.Percent || reward.rewardType == RewardType.Amount)
                    {                        
                        bool upToDiscount = reward.discountUpToDiscountAmount;

                        #region "apply reward to the check"

                        var priceChange = new List<FQ_PriceChange>();

                        foreach (CheckItemDiscount discount in reward.checkItemDiscounts)
                        {
                            FQ_PriceChange pc;

                            pc.checkItemID = discount.checkItemID;
                            // Throws KeyNotFoundException, not a rejection, when the discount
                            // names an item that is not on the check.
                            decimal price = priceByCheckItemID[(int)pc.checkItemID];
                            decimal discountAmount = discount.discount;

                            // Items already at zero or below are skipped, add nothing to the
                            // total, and get no price change.
                            if (price > 0.0m)
                            {
                                pc.newPrice = price - discountAmount;

                                // Example: price 8.00 and discount 10.00. With
                                // discountUpToDiscountAmount the item drops to 0.00 and 8.00
                                // counts toward the total; without it the whole reward is
                                // rejected.
                                if (pc.newPrice < 0.0m)
                                {
                                    if (upToDiscount)
                                    {
                                        totalAdjustment += price;
                                        pc.newPrice = 0.0m;
                                    }
                                    else // bad, discount would make price negative
                                        throw new EFreqApiRewardRejectionException("Discount would cause negative item prices");
                                }
                                else
                                    totalAdjustment += discountAmount;

                                priceChange.Add(pc);
                            }                            
                        }

                        // A total of half a cent or less counts as no discount, for example when
                        // every targeted item was already free.
                        if (totalAdjustment <= 0.005m)
                            throw new EFreqApiRewardRejectionException("Discount would not have adjusted any price");

                        // Prices change only here, after every item has passed, so a rejected
                        // reward leaves the index as it was.
                        foreach (FQ_PriceChange applied in priceChange)
                        {
                            priceByCheckItemID[(int)applied.checkItemID] = applied.newPrice;
                        }

                        // Example of the layout: tier "Free Dessert" (12 characters) and amount
                        // "5.00" give 39 - 12 - 4 = 23 spaces. Name, padding, "-" and amount then
                        // total exactly 40 characters.
                        string amt =  string.Format("{0:0.00}", totalAdjustment);
                        
                        // Format with name on left, discount amount on right with in 40 spaces
                        int lineSpacing = (lineLength - 1) - reward.tierName.Length - amt.Length;
                        // Clamped to one space, so a tier name too long for the width still stays
                        // apart from the amount, and the line runs past 40 characters.
                        if (lineSpacing < 1) lineSpacing = 1;

                        string padding = new string(' ', lineSpacing);

                        discountText = discountText 
                                        + "<PRINTLINE>" + reward.tierName + padding + "-" + amt + "</PRINTLINE>";

                        #endregion
                    }

                    // Reached only when no rejection was thrown. totalAdjustment is the discount
                    // actually taken, which is less than requested when discounts were capped at
                    // item price.
                    acceptance.AddRewardAccepted(reward.rewardProgramID, 
                                                 reward.hstRewardProgramID,
                                                 reward.tierID,
                                                 reward.iteration, 
                                                 totalAdjustment, 
                                                 reward.voucherText1, 
                                                 reward.printOnVoucher);

                    // rewardCheckTextPrinted tells AssembleFrom whether it must print "None" under
                    // the rewards header.
                    if (printRewardCheckText)
                    {
                        rewardText += reward.checkText;
                        rewardCheckTextPrinted = true;
                    }
                }
                catch (EFreqApiRewardRejectionException rejection)
                {
                    // The rejection message becomes the reason, and the ref flag switches
                    // AssembleFrom to the rejected texts.
                    acceptance.AddRewardRejected(reward.rewardProgramID, 
                                                 reward.hstRewardProgramID,
                                                 reward.tierID,
                                                 reward.iteration, 
                                                 rejection.Message);
                    rewardRejected = true;
                }
            }
        }
    }
    #endregion
    
    /// <summary>
    /// Carries a member's standing in one bonus plan: status, credit, dates, queued and available
    /// rewards, and item categories. Dates are nullable, and the lists stay null until assigned.
    /// </summary>
    public class BonusPlanStanding
    {
        private string BPNameField;
        
        private int BPIDField;
        
        private string BPStatusField;
        
        private string BPTypeField;
        
        private string BPCreditField;
        
        private System.Nullable<System.DateTime> BPExpireDateField;
        
        private System.Nullable<System.DateTime> BPStartDateField;
        
        private string BPRewardField;
        
        private string BPRewardThresholdField;
        
        private System.Nullable<System.DateTime> BPRewardResetDateField;
        
        private System.Nullable<System.DateTime> BPMemberExpireDateField;
        
        private string NextBirthdayRewardField;
        
        private System.Collections.Generic.List<QueuedReward> queuedRewardsField;
        
        private System.Collections.Generic.List<AvailableSmartReward> availableSmartRewardsField;
        
        private string BPDescriptionField;

        private int BPLifeTimeRewardCountField;

        private System.Collections.Generic.List<CategoryItem> purchasedItemsField;

        private System.Collections.Generic.List<CategoryItem> availableItemsField;
        
        private System.Nullable<System.DateTime> BPMeritStartDayField;
        
        private System.Nullable<System.DateTime> BPMeritEndDayField;
        
        private int BPOccasionTypeField;
        
        private string BPOccasionTypeNameField;
        
        public System.Collections.Generic.List<BonusPlanAttribute> bonusPlanAttributes;
        
        private bool BPProfileQualificationField;
        
        private int BPMetricTypeField;

        private string BPRewardPriorityField;

        /// <summary>
        /// Profile qualification defaults to true; every other field starts at its type's default.
        /// </summary>
        public BonusPlanStanding()
        {
            BPProfileQualificationField = true;
        }

        public string BPName
        {
			get { return this.BPNameField; }
			set { this.BPNameField = value; }
		}
        public int BPID
        {
			get { return this.BPIDField; }
			set { this.BPIDField = value; }
		}
        public string BPStatus
        {
			get { return this.BPStatusField; }
			set { this.BPStatusField = value; }
		}
        public string BPType
        {
			get { return this.BPTypeField; }
			set { this.BPTypeField = value; }
		}
        public string BPCredit
        {
			get { return this.BPCreditField; }
			set { this.BPCreditField = value; }
		}
        public System.Nullable<System.DateTime> BPExpireDate
        {
			get { return this.BPExpireDateField; }
			set { this.BPExpireDateField = value; }
		}
        public System.Nullable<System.DateTime> BPStartDate
        {
			get { return this.BPStartDateField; }
			set { this.BPStartDateField = value; }
		}
        public string BPReward
        {
			get { return this.BPRewardField; }
			set { this.BPRewardField = value; }
		}
        public string BPRewardThreshold
        {
			get { return this.BPRewardThresholdField; }
			set { this.BPRewardThresholdField = value; }
		}
        public System.Nullable<System.DateTime> BPRewardResetDate
        {
			get { return this.BPRewardResetDateField; }
			set { this.BPRewardResetDateField = value; }
		}
        public System.Nullable<System.DateTime> BPMemberExpireDate
        {
			get { return this.BPMemberExpireDateField; }
			set { this.BPMemberExpireDateField = value; }
		}
        public string NextBirthdayReward
        {
			get { return this.NextBirthdayRewardField; }
			set { this.NextBirthdayRewardField = value; }
		}
        public System.Collections.Generic.List<QueuedReward> queuedRewards
        {
			get { return this.queuedRewardsField; }
			set { this.queuedRewardsField = value; }
		}
        public System.Collections.Generic.List<AvailableSmartReward> availableSmartRewards
        {
			get { return this.availableSmartRewardsField; }
			set { this.availableSmartRewardsField = value; }
		}
        public string BPDescription
        {
			get { return this.BPDescriptionField; }
			set { this.BPDescriptionField = value; }
		}
        public int BPLifeTimeRewardCount
        {
			get { return this.BPLifeTimeRewardCountField; }
			set { this.BPLifeTimeRewardCountField = value; }
		}
        public System.Collections.Generic.List<CategoryItem> purchasedItems
        {
			get { return this.purchasedItemsField; }
			set { this.purchasedItemsField = value; }
		}
        public System.Collections.Generic.List<CategoryItem> availableItems
        {
			get { return this.availableItemsField; }
			set { this.availableItemsField = value; }
		}
        public System.Nullable<System.DateTime> BPMeritStartDay
        {
			get { return this.BPMeritStartDayField; }
			set { this.BPMeritStartDayField = value; }
		}
        public System.Nullable<System.DateTime> BPMeritEndDay
        {
			get { return this.BPMeritEndDayField; }
			set { this.BPMeritEndDayField = value; }
		}
        public int BPOccasionType
        {
			get { return this.BPOccasionTypeField; }
			set { this.BPOccasionTypeField = value; }
		}
        public string BPOccasionTypeName
        {
			get { return this.BPOccasionTypeNameField; }
			set { this.BPOccasionTypeNameField = value; }
		}
        public bool BPProfileQualification
        {
			get { return this.BPProfileQualificationField; }
			set { this.BPProfileQualificationField = value; }
		}
        public int BPMetricType
        {
			get { return this.BPMetricTypeField; }
			set { this.BPMetricTypeField = value; }
		}
        public string BPRewardPriority
        {
			get { return this.BPRewardPriorityField; }
			set { this.BPRewardPriorityField = value; }
		}
    }
    
    /// <summary>
    /// A name/value pair attached to a bonus plan through BonusPlanStanding.bonusPlanAttributes.
    /// </summary>
    public class BonusPlanAttribute
    {
        private string NameField;
        private string ValueField;
        public string Name
        {
			get { return this.NameField; }
			set { this.NameField = value; }
		}
        public string Value
        {
			get { return this.ValueField; }
			set { this.ValueField = value; }
		}
    }
    
    /// <summary>
    /// A named item category identified by an integer ID, used for the purchased and available item
    /// lists in BonusPlanStanding.
    /// </summary>
    public class CategoryItem
    {
        private string nameField;
        private int  IDField;
        
        public string name
        {
			get { return this.nameField; }
			set { this.nameField = value; }
		}
        public int  ID
        {
			get { return this.IDField; }
			set { this.IDField = value; }
		}
    }
}
