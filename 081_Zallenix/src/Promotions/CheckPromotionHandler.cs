/*
 * Applies, removes and inspects check promotions through the provider's check, table, terminal and
 * employee operations, and answers manager access-level questions. ApplyPromotion resolves the
 * employee and promo, trims the ident, pre-selects check entries for some selection modes, then
 * applies the promotion. A failed apply is mapped to a specific exception: insufficient access,
 * items missing from a category, or a general failure. Most check operations open a disposable
 * holder for the one check and release it before returning. Item eligibility is decided from the
 * entry's modifier code and the provider's category-to-item map.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using AlohaFOHLib;
using TelteBex;
using AtgConnect;
using AtgConnect.Helpers;
using RalreTia.POS.UI;
using Zallenix.Loyalty.Givex.Connect;
using Aloha;
using Approvals;
using ObjectAttributes;
using CheckItems;
using CheckOps;
using Configuration;
using EmployeeOps;
using ManagerDialogs;
using Provider;
using TableOps;

namespace Promotions
{
    internal class CheckPromotionHandler : IWorkstation
    {
        private const int WaitTimeForNavigationToFinishMs = 500;

        private const int IbercomErrorFacility = 6;

        private const uint ModNoMoreCode = 8u;

        private const uint ModBalanceCode = 12u;

        /// <summary>
        /// Returned for every selection mode other than the two "least" modes. It is one shared
        /// instance, not a new array per call.
        /// </summary>
        private readonly Entry[] m_emptyEntryArray = new Entry[] { };

        private readonly AtgConnectProvider m_provider;

        private readonly ILogWriter m_log;

        private readonly IARadTenderDialog m_tenderDialog;

        private readonly ObjectAttributeClient m_objectAttributes;

        public CheckPromotionHandler(AtgConnectProvider provider, ILogWriter log)
        {
            m_provider = provider;
            m_log = log;
            // May be null. SetTenderDialogIdentField checks for that before use.
            m_tenderDialog = AlohaConnectFactory.GetARadApi<IARadTenderDialog>();
            m_objectAttributes = new ObjectAttributeClient(provider, log);
        }

        public int ApplyPromotion(PromotionRequest request, string ident)
        {
            int promoId;

            using (var checkOpsHolder = m_provider.CreateCheckOpsHolder(request.GetCheckId()))
            {
                var checkOps = checkOpsHolder.GetCheckOps();

                var authorizingEmployee = FindEmployee(request.GetManagerId());
                var promo = FindPromo(request.GetPromoId());

                var amount = (double)request.GetLimitAmount();

                // A null ident is passed on as an empty string.
                ident = ident ?? String.Empty;

                // The ident is capped at 19 characters. For example, a 25-character ident keeps
                // only its first 19 characters, and both values are logged as a warning.
                if (ident.Length >= 20)
                {
                    var original = ident;

                    ident = ident.Substring(0, 19);

                    m_log.Write(LogSeverityLevel.Warning, "ApplyPromotion - ident parameter is too long. \"{0}\" will be trimmed to \"{1}\"", original, ident);
                }

                // Either one pre-selected entry or the empty array. This step can already throw
                // MissingItemsForPromoException before the apply is attempted.
                var entires = SelectEntriesForPromo(promo, request.GetCheckId());

                var result = checkOps.ApplyPromotion(promo, authorizingEmployee, amount, ident, entires, out promoId);

                // Returns silently on success; otherwise it always throws, so promoId is only
                // returned after a successful apply.
                ThrowAppropriateExceptionOnFailure(result, promo, authorizingEmployee, request.GetCheckId());
            }

            return promoId;
        }

        private Entry[] SelectEntriesForPromo(PromoType promo, int checkNumber)
        {
            // The promo's numeric setting is cast to the private enum. Values other than 1 and 2
            // match neither mode, so the empty array is returned.
            var selectStrategy = (CheckPromotionEntrySelection)promo.Cpselitms;

            var eligibleCategory = promo.Cpitms;

            // In both "least" modes, failing to find an entry ends in
            // MissingItemsForPromoException for one item of the eligible category. This covers an
            // empty result and an exception while reading entries, which is logged first.
            if (selectStrategy == CheckPromotionEntrySelection.Least || selectStrategy == CheckPromotionEntrySelection.LeastIfEqualPrice)
            {
                try
                {
                    var entries = m_provider.GetLocalTerminalOps().GetCheckEntries(checkNumber);

                    Entry entry = null;

                    switch (selectStrategy)
                    {
                        case CheckPromotionEntrySelection.Least:

                            // Picks the first eligible entry in check order, whatever its price.
                            entry = Utils.FindFirst(entries, p => IsEntryEligibleForPromo(p, eligibleCategory));
                            break;

                        case CheckPromotionEntrySelection.LeastIfEqualPrice:

                            // Picks the eligible entry with the lowest positive amount. Entries
                            // priced at zero or less are ignored.
                            entry = FindLeastExpensiveEntry(System.Linq.Enumerable.Where(entries, p => IsEntryEligibleForPromo(p, eligibleCategory)));
                            break;
                    }
                    
                    if (entry != null)
                    {
                        return new[] { entry };
                    }
                }
                catch (Exception e)
                {
                    m_log.WriteException("SelectEntriesForPromo", e);
                }

                throw new MissingItemsForPromoException(promo.Id, 1, GetCategoryName(eligibleCategory));
            }

            return m_emptyEntryArray;
        }

        private string GetCategoryName(int category)
        {
            var categoryEntity = m_provider.GetAlohaEntities().FindCategory(category);

            // A missing category yields the name "Unknown" and a logged warning instead of an
            // exception, so callers can always build their message.
            var categoryName = categoryEntity != null ? categoryEntity.Name : "Unknown";

            if (categoryEntity == null)
            {
                m_log.Write(LogSeverityLevel.Warning, "Category #{0} was not found.", category);
            }

            return categoryName;
        }

        public void DeletePromotion(int checkId, int promoId, int authorizingEmployeeId)
        {
            using (var checkOpsHolder = m_provider.CreateCheckOpsHolder(checkId))
            {
                var checkOps = checkOpsHolder.GetCheckOps();

                var authorizingEmployee = FindEmployee(authorizingEmployeeId);

                // Only the Id is filled in. That is all the delete call receives about the
                // promotion.
                var checkPromotion = new CheckPromotion { Id = promoId };

                var result = checkOps.DeletePromotion(checkPromotion, authorizingEmployee);

                ThrowExceptionOnFailure(result);
            }
        }

        public bool HasPromotion(int checkNumber, int promotionId)
        {
            return GetCheckPromotion(checkNumber, promotionId) != null;
        }

        public decimal GetPromotionAmount(int checkNumber, int promotionId)
        {
            var checkPromotion = GetCheckPromotion(checkNumber, promotionId);

            if (checkPromotion != null)
            {
                // The amount is rounded to two decimal places. For example, 2.347 becomes 2.35.
                return Math.Round(((decimal)checkPromotion.Amount), 2);
            }

            // A promotion that is not on the check also reports 0.00, so this value alone cannot
            // tell "absent" from "zero".
            return 0.00M;
        }

        private CheckPromotion GetCheckPromotion(int checkNumber, int promotionId)
        {
            using (var checkOpsHolder = m_provider.CreateCheckOpsHolder(checkNumber))
            {
                var checkOps = checkOpsHolder.GetCheckOps();

                // Returning from inside the loop still disposes the holder, because of the using
                // block.
                foreach (var checkPromotion in checkOps.GetPromotions())
                {
                    if (checkPromotion.Id == promotionId)
                    {
                        return checkPromotion;
                    }
                }

                return null;
            }
        }

        public int GetCurrentCheck()
        {
            var currentCheckId = m_provider.GetAlohaEntities().GetCurrentCheckId();

            return currentCheckId;
        }

        public void RefreshCheckDisplay(int checkNumber)
        {
            try
            {
                using (var checkOpsHolder = m_provider.CreateCheckOpsHolder(checkNumber))
                {
                    checkOpsHolder.GetCheckOps().RefreshCheckDisplay();
                }
            }
            catch (Exception e)
            {
                m_log.Write(LogSeverityLevel.Warning, "RefreshCheckDisplay threw an exception: " + e.Message);
            }
        }

        public void SetTenderDialogIdentField(string s)
        {
            // The provider must be ready and on the local terminal before the local terminal's Id
            // is read below.
            m_provider.EnsureReady();

            m_provider.EnsureLocalTerminal();

            // The tender dialog API can be unavailable. Then the field is not set and only a warning
            // is logged.
            if (m_tenderDialog == null)
            {
                m_log.Write(LogSeverityLevel.Warning, "Missing Fenvivia interface IARadTenderDialog");
            }
            else
            {
                m_tenderDialog.SetTenderDialogIdentField(m_provider.GetLocalTerminalOps().Id, s);
            }
        }

        public void WaitForNavigationToFinish()
        {
            // Blocks the calling thread for 500 ms.
            Thread.Sleep(WaitTimeForNavigationToFinishMs);
        }

        /// <summary>
        /// This is an iterator, so nothing runs until enumeration starts, including the EnsureReady
        /// checks. The finally block, which closes every check op fetched (closed ones too), runs
        /// only when enumeration finishes or the enumerator is disposed.
        /// </summary>
        public IEnumerable<int> GetOpenCheckIds()
        {
            m_provider.EnsureReady();

            m_provider.EnsureLocalTerminal();

            var terminalOps = m_provider.GetLocalTerminalOps();

            var checkOpsList = terminalOps.GetAllChecks();

            try
            {
                foreach (var checkOp in checkOpsList)
                {
                    // Closed checks are skipped, but they are still closed through terminalOps in
                    // the finally block.
                    if (checkOp.Closed)
                    {
                        continue;
                    }

                    yield return checkOp.Id;
                }
            }
            finally
            {
                foreach (var checkOps in checkOpsList)
                {
                    terminalOps.CloseCheckOps(checkOps);
                }
            }
        }

        public bool IsCheckEmpty(int checkNumber)
        {
            m_provider.EnsureReady();

            m_provider.EnsureLocalTerminal();

            try
            {
                // Null or empty entries count as empty.
                var entries = m_provider.GetLocalTerminalOps().GetCheckEntries(checkNumber);
                return Utils.IsNullOrEmpty(entries);
            }
            catch (Exception e)
            {
                m_log.WriteException("IsCheckEmpty", e);
                // If the entries cannot be read, the check is reported as not empty.
                return false;
            }
        }

        public bool HasMinAccessLevel(int authorizingEmployeeId)
        {
            var authorizingEmployee = FindEmployee(authorizingEmployeeId);

            return CheckMinAccessLevel(authorizingEmployee);
        }

        private bool CheckMinAccessLevel(Employee employee)
        {
            // ManagerFunctionTypes.None is used as the lowest level and All as the highest.
            // RegisterHandler maps ApprovalKind.Min and Max onto the same pair.
            return CheckAccessLevelForFunction(employee, ManagerFunctionTypes.None);
        }

        public bool HasMaxAccessLevel(int authorizingEmployeeId)
        {
            var authorizingEmployee = FindEmployee(authorizingEmployeeId);

            return CheckMaxAccessLevel(authorizingEmployee);
        }

        private bool CheckMaxAccessLevel(Employee employee)
        {
            return CheckAccessLevelForFunction(employee, ManagerFunctionTypes.All);
        }

        private bool CheckAccessLevelForFunction(Employee employee, ManagerFunctionTypes function)
        {
            using (var employeeOps = m_provider.CreateEmployeeOpsHolder(employee))
            {
                var employeeOperations = employeeOps.GetEmployeeOps();

                bool hasAccess;

                // A failed query throws AtgConnectException rather than returning false. hasAccess
                // is only returned after a successful result.
                var result = employeeOperations.HasAccessLevelForFunction(function, out hasAccess);

                ThrowExceptionOnFailure(result);

                return hasAccess;
            }
        }

        public string GetCheckAttribute(int checkNumber, string key)
        {
            return m_objectAttributes.GetObjectAttribute(StorageObject.Check, checkNumber, key);
        }

        public void SetCheckAttribute(int checkNumber, string key, string value)
        {
            m_objectAttributes.SetObjectAttribute(StorageObject.Check, checkNumber, key, value);
        }

        public void RegisterHandler(IManagerConfirmationHandler handler, ApprovalKind accessRequired)
        {
            var dialog = new ManagerConfirmationDialog(m_provider.GetLocalTerminalOps(), m_log);

            // ApprovalKind values other than Min and Max leave RequiredAccessLevel at the dialog's
            // default.
            switch (accessRequired)
            {
                case ApprovalKind.Min:
                    dialog.RequiredAccessLevel = ManagerFunctionTypes.None;
                    break;
                case ApprovalKind.Max:
                    dialog.RequiredAccessLevel = ManagerFunctionTypes.All;
                    break;
            }

            // An aborted dialog is routed to OnAcknowledged and a closed one to
            // OnConfirmationClosed. Both handlers are attached before StartDialog so that neither
            // event is missed.
            dialog.DialogAborted += handler.OnAcknowledged;

            dialog.DialogClosed += handler.OnConfirmationClosed;

            dialog.StartDialog();           
        }

        public IList<IdCollector> GetPromotionsForChecksOnTable(int tableNumber)
        {
            var checkPromotionsList = new List<IdCollector>();

            using (var tableOpsHolder = m_provider.CreateTableOpsHolder(tableNumber))
            {
                var tableOps = tableOpsHolder.TableOps;

                foreach (var checkOps in tableOps.GetChecks())
                {
                    try
                    {
                        var checkPromotions = checkOps.GetPromotions();

                        // Every readable check gets a collector, even one with no promotions. A
                        // check whose promotions throw is logged and left out of the list
                        // entirely.
                        var checkPromotion = new IdCollector(checkOps.Id);

                        if (checkPromotions != null && checkPromotions.Count > 0)
                        {
                            checkPromotion.AddConverted(checkPromotions, p => (int)p.Id);
                        }

                        checkPromotionsList.Add(checkPromotion);
                    }
                    catch (Exception e)
                    {
                        m_log.WriteException("GetPromotionsForChecksOnTable", e);
                    }
                }
            }

            return checkPromotionsList;
        }

        private void ThrowExceptionOnFailure(AtgResult result)
        {
            if (AtgResult.Failed(result))
            {
                throw new AtgConnectException(result);
            }
        }

        private void ThrowAppropriateExceptionOnFailure(AtgResult result, PromoType promo, Employee authorizingEmployee, int checkNumber)
        {
            if (AtgResult.Succeeded(result))
            {
                return;
            }

            // On a manager-override error, the access check applies only when the promo requires a
            // manager. Otherwise the failure is treated as missing items.
            // ThrowMissingItemsException always throws, so control never falls through to the
            // later checks.
            if (IsAlohaApiErrorCode(result, COMErrorCode.ErrCOM_RequiresMgrOverride))
            {
                if (promo.Mgrneeded && CheckMinAccessLevel(authorizingEmployee) == false)
                {
                    throw new InsufficientAccessLevelException(result);
                }

                ThrowMissingItemsException(result, promo, checkNumber);
            }

            if (IsAlohaApiErrorCode(result, COMErrorCode.ErrCOM_InvalidParameter))
            {
                ThrowMissingItemsException(result, promo, checkNumber);
            }

            // Any other failure, including an override or parameter error that is not of the
            // facility checked by IsAlohaApiError, becomes a general AtgConnectException.
            throw new AtgConnectException(result);
        }

        private void ThrowMissingItemsException(AtgResult result, PromoType promo, int checkNumber)
        {
            var eligibleCategory = promo.Cpitms;

            var requiredCategory = promo.Cpmustitms;

            var requiredNumber = promo.Cpmustcnt;

            IList<Entry> entries = null;

            try
            {
                entries = m_provider.GetLocalTerminalOps().GetCheckEntries(checkNumber);
            }
            catch (Exception e)
            {
                m_log.WriteException("CheckApplyPromotionResult", e);
            }

            // The required-items rule applies only when both the count and the category are
            // positive. For example, if 3 are required and 1 eligible entry is found, the
            // exception reports 2 missing.
            if (requiredNumber > 0 && requiredCategory > 0)
            {
                var requiredEntries = System.Linq.Enumerable.Where(entries, e => IsEntryEligibleForPromo(e, requiredCategory));

                var count = Utils.Count(requiredEntries);

                if (count < requiredNumber)
                {
                    var value = requiredNumber - count;

                    throw new MissingItemsForPromoException(result, promo.Id, value, GetCategoryName(requiredCategory));
                }
            }

            // Eligible items are counted only to log an inconsistency. The exception below is
            // thrown either way and reports one missing item of the eligible category.
            var items = Utils.Count(System.Linq.Enumerable.Where(entries, e => IsEntryEligibleForPromo(e, eligibleCategory)));

            if (items > 0)
            {
                m_log.Write(LogSeverityLevel.Error, "ApplyPromo failed because eligible item is missing, but we found eligible item on the check.");
            }

            throw new MissingItemsForPromoException(result, promo.Id, 1, GetCategoryName(eligibleCategory));
        }

        private bool IsAlohaApiErrorCode(AtgResult result, COMErrorCode errorCode)
        {
            // Both parts must match: the facility field, and the low 12 bits of the code, which
            // are compared to the COM error code.
            return IsAlohaApiError(result.Code) && (result.Code & 0x00000FFF) == (int)errorCode;
        }

        private bool IsAlohaApiError(long resultCode)
        {
            // Takes the 11 bits starting at bit 16 of the result code and compares them to the
            // facility constant.
            return ((resultCode >> 16) & 0x000007FF) == IbercomErrorFacility;
        }

        private Employee FindEmployee(int employeeNumber)
        {
            var employee = m_provider.GetAlohaEntities().FindEmployee(employeeNumber);

            if (employee == null)
            {
                // An unknown employee throws EntityNotFoundException. This stops apply, delete and
                // the access checks before any check operation runs.
                throw new EntityNotFoundException("Employee", employeeNumber);
            }

            return employee;
        }

        private PromoType FindPromo(int promoNumber)
        {
            var promo = m_provider.GetAlohaEntities().FindPromo(promoNumber);

            if (promo == null)
            {
                throw new EntityNotFoundException("Promo", promoNumber);
            }

            return promo;
        }

        private bool IsEntryEligibleForPromo(Entry entry, int eligibleCategory)
        {
            if (entry.Itemdata == null)
            {
                return false;
            }

            // Entries with the NoMore or Balance modifier codes never count toward a promo, even
            // when their item is in the category.
            if (IsModifierNoMore(entry))
            {
                return false;
            }

            return IsSpecialItemInCategory(entry.Itemdata.Id, eligibleCategory);
        }

        private bool IsModifierNoMore(Entry entry)
        {
            return entry.ModifierCode == ModNoMoreCode || entry.ModifierCode == ModBalanceCode;
        }

        private bool IsSpecialItemInCategory(long itemId, int categoryId)
        {
            Dictionary<long, bool> eligibleItems = null;

            var categoryItems = m_provider.GetCategoryItems();

            // Membership is decided by whether the item key is present. The stored bool value is
            // not consulted.
            if (categoryItems.TryGetValue(categoryId, out eligibleItems))
            {
                var result = false;
                return eligibleItems.TryGetValue(itemId, out result);
            }

            return false;
        }

        private Entry FindLeastExpensiveEntry(IEnumerable<Entry> entries)
        {
            Entry result = null;

            foreach (var entry in entries)
            {
                // Only strictly positive amounts qualify, and a later entry replaces the current
                // one only when it is strictly cheaper. For example, with amounts 0, 4.50, 3.00
                // and 3.00, the first 3.00 entry is returned.
                if (FloatComparison.GreaterThan(entry.Amt, 0.0))
                {
                    if (result == null || FloatComparison.LessThan(entry.Amt, result.Amt))
                    {
                        result = entry;
                    }
                }
            }

            return result;
        }

        private enum CheckPromotionEntrySelection
        {
            /// <summary>
            /// These values are compared with the promo's Cpselitms setting, so they must keep
            /// these numbers.
            /// </summary>
            LeastIfEqualPrice = 1,
            Least = 2
        }
    }   
}
