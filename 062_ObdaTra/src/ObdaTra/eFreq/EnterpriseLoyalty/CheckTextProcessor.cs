/*
 * Turns a loyalty assignment request and response, plus the list of rewards to apply, into printer
 * markup for the check, a member line and voucher texts. AssembleFrom validates its inputs and
 * indexes the request's check item prices. For a normal card it then runs processRewards, which
 * applies each reward's item discounts against those running prices and records the reward as
 * accepted or rejected in an AssignmentVoucherHelper. A card number starting with "*" skips
 * rewards entirely and yields only a claim message. The helper gathers per-tier voucher text,
 * non-voucher reward text and the assignment voucher block, which must be closed with Complete
 * before it is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

namespace ObdaTra.eFreq.EnterpriseLoyalty
{
    /// <summary>
    /// Processes loyalty transaction assignment request to extract information
    /// necessary to construct check text
    /// </summary>
    public static class CheckTextProcessor
    {
        /// <summary>
        /// Result of AssembleFrom. CheckText holds the whole COMMANDS block, Vouchers maps an
        /// upper-cased tier name to its wrapped voucher strings, and AssignmentVoucherText is empty
        /// when nothing was added between the VOUCHERS tags.
        /// </summary>
        public struct AssignmentText
        {
            public string MemberText;
            public string CheckText;
            public Dictionary<String, List<String>> Vouchers;
            public String AssignmentVoucherText;
        }

        /// <summary>
        /// Pending new price for one check item. It is written back to the price index only after
        /// the whole reward has passed its checks.
        /// </summary>
        private struct DiscountText
        {
            public long CheckDiscountID;
            public decimal NewPrice;
        }


        /// <summary>
        /// Helper's handling of assignment-related voucher text
        /// </summary>
        private class AssignmentVoucherHelper
        {
            private DateTime businessDate;
            private int checkId;
            private string cardNumber;
            private readonly Dictionary<String, List<String>> vouchers;
            /// <summary>
            /// Opened with &lt;VOUCHERS&gt; in the constructor and closed by Complete, so anything
            /// appended in between lands inside one element.
            /// </summary>
            private StringBuilder assignmentVouchers;
            private int assignmentIndex;

            /// <summary>
            /// Collects the voucher text of accepted rewards that are not printed on a voucher. It
            /// stays null until the first such reward; string concatenation treats null as empty,
            /// so += and the later append to the check text still work.
            /// </summary>
            private string discountText; // Discount Rewards
            private List<RewardAcceptance> rewardAccepted;
            private List<RewardRejection> rewardRejected;
            private bool autoAssignComplete;


            /// <summary>
            /// Creates a processor for assignment-related voucher text
            /// </summary>
            /// <param name="dateOfBusiness">Business date of the transaction</param>
            /// <param name="checkId">Check ID on which the assignment is being performed</param> 
            /// <param name="cardNumber">Card number on which the transaction is being performed</param> 
            /// <param name="assignmentIndex">The assignment index (ie, whether header attachment, or line-attachment and which line)</param> 
            public AssignmentVoucherHelper(DateTime dateOfBusiness, int checkId, string cardNumber, int assignmentIndex)
            {
                businessDate = dateOfBusiness;
                this.checkId = checkId;
                this.cardNumber = cardNumber;
                this.assignmentIndex = assignmentIndex;
                vouchers = new Dictionary<string, List<string>>();
                assignmentVouchers = new StringBuilder();
                rewardAccepted = new List<RewardAcceptance>();
                rewardRejected = new List<RewardRejection>();
                assignmentVouchers.Append("<VOUCHERS>");
            }

            /// <summary>
            /// processRewards compares this count with the response's maximum before accepting
            /// another reward.
            /// </summary>
            public long CountRewardsAccepted()
            {
                return rewardAccepted.Count();
            }


            /// <summary>
            /// Records the acceptance and routes the voucher text. When printOnVoucher is set, the
            /// text becomes a separate voucher under the tier name; otherwise it is appended to the
            /// text that AssembleFrom adds to the end of the check text.
            /// </summary>
            public void AddRewardAccepted(long rewardProgramID, long hstRewardProgramID, long tierID, long iteration,
                decimal totalDisc, String voucherText, bool printOnVoucher, String tierName)
            {
                var discount = new RewardAcceptance
                {
                    RewardProgramID = (uint)rewardProgramID,
                    HstRewardProgramID = (uint)hstRewardProgramID,
                    TierID = (uint)tierID,
                    Iteration = (uint)iteration,
                    TotalDiscount = (double)totalDisc
                };

                rewardAccepted.Add(discount);

                if (printOnVoucher)
                {
                    AddVoucherText(tierName, voucherText);
                }
                else
                {
                    discountText += voucherText;
                }
            }
            /// <summary>
            /// Each call adds its own wrapped entry. Two rewards from the same tier therefore give
            /// two voucher strings in one list, not one merged string.
            /// </summary>
            private void AddVoucherText(String rewardTierName, String voucherText)
            {
                if (!vouchers.ContainsKey(rewardTierName))
                {
                    vouchers[rewardTierName] = new List<String>();
                }
                vouchers[rewardTierName].Add("<VOUCHERS>" + voucherText + "</VOUCHERS>");
            }

            /// <summary>
            /// Appends the text as it is, without its own wrapper. A null string adds nothing to a
            /// StringBuilder.
            /// </summary>
            public void AddAssignmentVoucherText(String voucherText)
            {

                assignmentVouchers.Append(voucherText);
            }

            public void AddRewardRejected(long rewardProgramID, long hstRewardProgramID, long tierID, long iteration, String rejectionReason)
            {
                var rejection = new RewardRejection
                {
                    RewardProgramID = (uint)rewardProgramID,
                    HstRewardProgramID = (uint)hstRewardProgramID,
                    TierID = (uint)tierID,
                    Iteration = (uint)iteration,
                    RejectionReason = rejectionReason
                };

                rewardRejected.Add(rejection);
            }

            public String GetRewardCheckText()
            {
                return discountText;
            }

            public void AutoAssign()
            {
                autoAssignComplete = true;
            }

            /// <summary>
            /// Must follow every AddAssignmentVoucherText call. Text appended later would fall
            /// after the closing tag.
            /// </summary>
            public void Complete()
            {
                assignmentVouchers.Append("</VOUCHERS>");
            }

            public Dictionary<String, List<String>> GetRewardVoucherText()
            {
                return vouchers;
            }

            /// <summary>
            /// An empty block is reported as "" rather than an empty element. For example, with no
            /// other voucher text the builder holds exactly "&lt;VOUCHERS&gt;&lt;/VOUCHERS&gt;", so
            /// the result is "".
            /// </summary>
            public String GetAssignmentVoucherText()
            {
                String voucherText = assignmentVouchers.ToString();
                if (voucherText.Equals("<VOUCHERS></VOUCHERS>"))
                {
                    return "";
                }
                return voucherText;
            }


            private struct RewardAcceptance
            {
                public uint RewardProgramID;
                public uint HstRewardProgramID;
                public uint TierID;
                public uint Iteration;
                public double TotalDiscount;
            }

            private struct RewardRejection
            {
                public uint RewardProgramID;
                public uint HstRewardProgramID;
                public uint TierID;
                public uint Iteration;
                public string RejectionReason;
            }

        }

        /// <summary>
        /// rewardRejected is passed on by reference, so a rejection inside processRewards turns it
        /// true. A caller passing true gets the rejected head and tail text and no discount lines,
        /// even when every reward is accepted.
        /// </summary>
        public static AssignmentText AssembleFrom(Fenvivia.Ixtafen.Loyalty.Server.Api.TxAssignRequest sourceRequest,
                                                  Fenvivia.Ixtafen.Loyalty.Server.Api.TxAssignResponse sourceResponse,
                                                  List<Fenvivia.Ixtafen.Loyalty.Server.Api.RewardDetails> acceptedRewards,
                                                  bool rewardRejected, bool autoAssign)
        {
            String headText = "";
            String rejectedHeadText = "";
            bool isSyntheticCard = false;
            bool rewardCheckTextPrinted = false;
            String rewardText = ""; // Reward nodes
            String memberText = "";
            String rejectedTailText = "";
            String tailText = "";
            String checkText = "";
            String commandText = "";
            String discountText = ""; // Discount lines
            StringBuilder otherTextBuffer = new StringBuilder();
            bool printReward = false;

            if (sourceResponse == null)
            {
                throw new ArgumentNullException("sourceResponse");
            }

            if (sourceRequest == null)
            {
                throw new ArgumentNullException("sourceRequest");
            }

            // An empty card number is rejected as well as a null one, so the "*" test and
            // Substring(1) below always have at least one character to work on.
            if (String.IsNullOrEmpty(sourceResponse.cardNumber))
            {
                throw new ArgumentNullException("sourceResponse.cardNumber");
            }


            isSyntheticCard = sourceResponse.cardNumber.StartsWith("*");


            // Price by check item ID
            Dictionary<int, decimal> priceByCheckItemID = buildPriceIndex(sourceRequest);

            // Starts with *, it's an invalid card
            if (isSyntheticCard)
            {
                // This is the only text a synthetic card gets before the claim line is added
                // further down.
                checkText = checkText + "Please visit our web site and enter the code below to receive your credit.";
            }
            else
            {
                // Rejected head text falls back to the normal head text when the response leaves
                // it empty; the tail text below follows the same rule.
                headText = sourceResponse.headCheckText;
                if (!String.IsNullOrEmpty(sourceResponse.rejectedHeadCheckText))
                {
                    rejectedHeadText = sourceResponse.rejectedHeadCheckText;
                }
                else
                {
                    rejectedHeadText = headText;
                }
            }
            // The helper gets the request's card number, while the synthetic-card test uses the
            // response's card number.
            var acceptanceHelper = new AssignmentVoucherHelper(sourceRequest.dateOfBusiness, sourceRequest.checkID, sourceRequest.cardNumber, sourceRequest.assignmentIndex);

            printReward = false;
            if (!isSyntheticCard)
            {
                printReward = sourceResponse.printRewardCheckText;
            }
            // Only normal cards can print reward text. It starts with a heading, and
            // processRewards appends each accepted reward's checkText after it.
            if (printReward)
            {
                rewardText = "<PRINTLINE></PRINTLINE>\r\n<PRINTSTYLE><CPI>1</CPI><STYLE>4</STYLE></PRINTSTYLE>\r\n<RED>0</RED>\r\n<PRINTLINE>Reward earned for current visit:</PRINTLINE>\r\n<PRINTSTYLE><CPI>1</CPI><STYLE>0</STYLE></PRINTSTYLE><RED>0</RED>";
            }

            // Read before the branch because both card kinds add it to the assignment voucher
            // block at the end.
            String otherCheckText = sourceResponse.otherVoucherText;


            if (!isSyntheticCard)
            {
                // Updates discountText, rewardText, both flags and the running prices in
                // priceByCheckItemID in place.
                processRewards(sourceResponse.maximumRewardsToAccept, acceptanceHelper, otherTextBuffer, ref discountText, priceByCheckItemID, acceptedRewards,
                                printReward,
                    ref rewardCheckTextPrinted,
                    ref rewardRejected,
                    ref rewardText);

                // The heading is followed by "None" when no accepted reward added check text, so
                // it never stands alone.
                if (printReward && !rewardCheckTextPrinted)
                {
                    rewardText += "<PRINTLINE>None</PRINTLINE>";
                }

                memberText = sourceResponse.memberText;
                tailText = sourceResponse.tailCheckText;
                if (!String.IsNullOrEmpty(sourceResponse.rejectedTailCheckText))
                {
                    rejectedTailText = sourceResponse.rejectedTailCheckText;
                }
                else
                {
                    rejectedTailText = tailText;
                }

                // Any rejection switches to the rejected head and tail text and drops all discount
                // lines, including those of rewards that were accepted and still stay recorded in
                // the helper.
                if (rewardRejected)
                {
                    checkText = checkText + rejectedHeadText + rewardText + rejectedTailText;
                    discountText = "";
                }
                else
                {
                    checkText = checkText + headText + rewardText + tailText;
                }
                // Adds the voucher text of accepted rewards that were not printed on a voucher.
                checkText += acceptanceHelper.GetRewardCheckText();

                // A blank line separates the discount lines from the check text, but only when
                // there are discount lines.
                if (discountText.Length != 0)
                {
                    discountText += "<PRINTLINE></PRINTLINE>";
                }

                // Discount lines come first, then head, reward and tail text, all inside one
                // COMMANDS element.
                commandText = commandText + "<COMMANDS>" + discountText + checkText + "</COMMANDS>";

                if (autoAssign)
                {
                    acceptanceHelper.AutoAssign();
                }
            }
            else
            {
                // Uses the response's card number without its first character, as the "*" test
                // above does.
                memberText = "Claim ID: " + sourceResponse.cardNumber.Substring(1);
                // For example, card "*ABC123" gives member text "Claim ID: ABC123". The check
                // prints the web site message, a blank line and then that claim line.
                checkText = "<PRINTLINE>" + checkText + "</PRINTLINE><PRINTLINE></PRINTLINE><PRINTLINE>" + memberText + "</PRINTLINE>";
                commandText = "<COMMANDS>" + checkText + "</COMMANDS>";
            }

            // The append has to come before Complete so that the text ends up inside the VOUCHERS
            // element.
            acceptanceHelper.AddAssignmentVoucherText(otherCheckText);
            acceptanceHelper.Complete();

            // Vouchers is the helper's own dictionary, handed over as is.
            return new AssignmentText()
            {
                CheckText = commandText,
                MemberText = memberText,
                Vouchers = acceptanceHelper.GetRewardVoucherText(),
                AssignmentVoucherText = acceptanceHelper.GetAssignmentVoucherText()
            };
        }

        /// <summary>
        /// Maps each check item ID to its discount price, which serves as the starting price for
        /// discounting. Duplicate item IDs make Dictionary.Add throw ArgumentException.
        /// </summary>
        private static Dictionary<int, decimal> buildPriceIndex(Fenvivia.Ixtafen.Loyalty.Server.Api.TxAssignRequest sourceRequest)
        {
            var priceByCheckItemID = new Dictionary<int, decimal>();
            foreach (var checkItemDisc in sourceRequest.checkDetail.checkItems)
            {
                priceByCheckItemID.Add(checkItemDisc.checkItemID, checkItemDisc.discountPrice);
            }

            return priceByCheckItemID;
        }

        private static void processRewards(
            long maximumRewardsToAccept,
            AssignmentVoucherHelper acceptance,
            StringBuilder buffer,
            ref String discountText,
            Dictionary<int, decimal> priceByCheckItemID,
            List<Fenvivia.Ixtafen.Loyalty.Server.Api.RewardDetails> rewards,
            bool printRewardCheckText,
            ref bool rewardCheckTextPrinted,
            ref bool rewardRejected,
            ref string rewardText
            )
        {
            // Rewards are handled in list order against shared running prices, so an accepted
            // reward lowers the prices that later rewards see. Each rejection is raised as an
            // exception and caught per reward, so one rejection does not stop the loop.
            foreach (var reward in rewards)
            {
                try
                {
                    if (reward.autoRejectReward)
                    {
                        throw new Fenvivia.Ixtafen.Loyalty.Server.Exceptions.EFreqApiRewardRejectionException("Reward is held pending Profile Registration.");
                    }

                    // A maximum of zero or less means no limit. With a maximum of 2 and two
                    // rewards already accepted, the third and later rewards are rejected.
                    var maxRewardsHasBeenSet = maximumRewardsToAccept > 0;
                    if (maxRewardsHasBeenSet && acceptance.CountRewardsAccepted() >= maximumRewardsToAccept)
                    {
                        throw new Fenvivia.Ixtafen.Loyalty.Server.Exceptions.EFreqApiRewardRejectionException("Exceeded maximum number of rewards to accept.");
                    }

                    decimal totalDisc = new decimal(0);

                    // Only types 0 and 1 discount check items. Other types are accepted with a
                    // total discount of zero and print no discount line.
                    if (reward.rewardType == 0 || reward.rewardType == 1)
                    {
                        var upToDisc = reward.discountUpToDiscountAmount;

                        var discTextList = new List<DiscountText>();
                        foreach (var discItem in reward.checkItemDiscounts)
                        {
                            DiscountText discText;
                            discText.CheckDiscountID = discItem.checkItemID;
                            // An item ID missing from the index makes the indexer throw
                            // KeyNotFoundException. It is not the rejection exception, so it
                            // escapes the loop and AssembleFrom.
                            var currPrice = priceByCheckItemID[(int)discText.CheckDiscountID];
                            decimal ruleDisc = discItem.discount;

                            // ignore items that have no price left
                            if (currPrice > 0.0m)
                            {
                                // Example: a price of 3.00 with a discount of 5.00 gives -2.00.
                                // With discountUpToDiscountAmount the item is capped at 0.00 and
                                // only 3.00 counts toward the total; without it the whole reward
                                // is rejected.
                                discText.NewPrice = currPrice - ruleDisc;
                                if (discText.NewPrice < 0.0m)
                                {
                                    // $0 check item price
                                    if (upToDisc)
                                    {
                                        totalDisc += currPrice;
                                        discText.NewPrice = 0.0m;
                                    }
                                    else
                                    {
                                        throw new Fenvivia.Ixtafen.Loyalty.Server.Exceptions.EFreqApiRewardRejectionException("Discount would cause negative item prices");

                                    }
                                }
                                else
                                {
                                    totalDisc += ruleDisc;
                                }
                                discTextList.Add(discText);
                            }
                        }


                        // A total of half a cent or less rejects the reward. This happens, for
                        // example, when every targeted item already stands at 0 and was skipped.
                        if (totalDisc <= 0.005m)
                        {
                            throw new Fenvivia.Ixtafen.Loyalty.Server.Exceptions.EFreqApiRewardRejectionException("Discount would not have adjusted any price");
                        }

                        // Prices are written back only here, after all checks, so a reward
                        // rejected above leaves the running prices untouched.
                        foreach (var appliedText in discTextList)
                        {
                            priceByCheckItemID[(int)appliedText.CheckDiscountID] = appliedText.NewPrice;
                        }

                        // Right-aligns the amount on a 40-character line. For tier "Free Drink"
                        // (10 characters) and "2.50" (4), there are 39-10-4 = 25 spaces, then
                        // "-2.50". A long tier name still gets one space.
                        String ss = String.Format("{0:0.00}", totalDisc);
                        var spaceNum = 39 - reward.tierName.Length - ss.Length;
                        if (spaceNum < 1)
                        {
                            spaceNum = 1;
                        }
                        String spaceStr = new String(' ', spaceNum);

                        discountText += "<PRINTLINE>" + reward.tierName + spaceStr + "-" + ss + "</PRINTLINE>";

                    }

                    // The tier name is upper-cased before it becomes the voucher key, so tiers
                    // that differ only in case share one list.
                    acceptance.AddRewardAccepted(
                        reward.rewardProgramID, reward.hstRewardProgramID,
                        reward.tierID,
                        reward.iteration,
                        totalDisc,
                        reward.voucherText1,
                        reward.printOnVoucher,
                        reward.tierName.ToUpper()
                        );

                    // Only accepted rewards reach this point, so rejected rewards never add check
                    // text.
                    if (printRewardCheckText)
                    {
                        rewardText = rewardText + reward.checkText;
                        rewardCheckTextPrinted = true;
                    }
                }
                catch (Fenvivia.Ixtafen.Loyalty.Server.Exceptions.EFreqApiRewardRejectionException ex)
                {
                    // Each rejection check throws before the discount line is added, so a rejected
                    // reward leaves no discount line. It is recorded with the exception message,
                    // and the flag tells AssembleFrom to use the rejected texts.
                    acceptance.AddRewardRejected(
                        reward.rewardProgramID,
                        reward.hstRewardProgramID,
                        reward.tierID,
                        reward.iteration,
                        ex.Message);

                    rewardRejected = true;
                }
            }
        }
    }
}
