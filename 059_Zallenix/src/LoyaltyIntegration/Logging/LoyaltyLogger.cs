/*
 * Static helpers that turn loyalty and discount events into log lines on an ILogWriter passed in
 * by the caller, grouped by the area that reports them. Most helpers format one message and send
 * it to Write at Error, Warning, Debug or Alert level. Some go to WriteCustom on the
 * "DebugEMN8Discounts" or "DebugEMN8Activity" channels. The discount dumps first check
 * IsCustomDeboutOn, so building strings or JSON costs nothing while that channel is off. The class
 * keeps no state, so the methods can be called in any order.
 */
namespace LoyaltyIntegration.Logging
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using Zallenix.Loyalty.JALLAREL;
    using Zallenix.Loyalty.JALLAREL.WebService;
    using TelteBex;
    using AtgConnect;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Serialization;
    using App.DiscountKinds;
    using App.LoginActions;
    using CacheEntries;
    using CheckSnapshots;
    using Checkout;
    using Checkout.Status;
    using DiscountLinks;
    using LoyaltyDiscounts;
    using MemberCheck;
    using RegionalCaching;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Loyalty activity logs.
    /// </summary>
    internal static class LoyaltyLogger
    {
        #region Common

        /// <summary>
        /// NoInlining stops the JIT from merging these helpers into their callers, so each logging
        /// call stays its own method call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void LogMissingEntryForItem(ILogWriter log, OrderItem loyaltyItem)
        {
            // The entry id comes from GetLinkedRecord on the loyalty item, and the item's own Id
            // goes last as LoyaltyItemId.
            log.Write(LogSeverityLevel.Error, "Could not find entry: EntryId={0}; Desc={1}; LoyaltyItemId={2}", loyaltyItem.GetLinkedRecord(), loyaltyItem.Description, loyaltyItem.Id);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void LogMissingEntry(ILogWriter log, int entryId, string loyaltyDiscountItemId)
        {
            log.Write(LogSeverityLevel.Error, "Could not find entry: EntryId={0}; Desc={1}", entryId, loyaltyDiscountItemId);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void LogMissingPromo(ILogWriter log, string discountSku, int id)
        {
            // A null discountSku is written as the text "null" rather than passed on as a null
            // argument.
            log.Write(LogSeverityLevel.Error, "Could not find promo: DiscountSku={0}; MappedId={1}", discountSku ?? "null", id);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void LogPromoApplyFailed(ILogWriter log, PromoType promoType, Entry entry, AtgResult res)
        {
            // entry?.Id is boxed to object so that `??` can swap a missing entry for the string
            // "null". A null entry still logs, for example "...to entry null...", while promoType
            // and res must be non-null.
            log.Write(LogSeverityLevel.Error, "ApplyDiscount failed to apply promo {0} to entry {1}, because ApplyPromotion failed with error {2}: {3}", promoType.Id, (object)entry?.Id ?? "null", res.Code, res.UserMessage);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void LogCardNotRegistered(ILogWriter log, string memberNumber, MemberNumberKind memberNumberKind)
        {
            // The member number is written only after Utils.MaskCreditCardNumber. This overload
            // takes no severity, and memberNumberKind is not used in the message.
            log.Write("Card " + Utils.MaskCreditCardNumber(memberNumber) + " is not registered in Loyalty");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void LogOrderSubmitResult(ILogWriter log, SubmitOrderResult res)
        {
            // Logs the four fields of the submit result on one line through the Write overload
            // that takes no severity.
            log.Write("OrderID: {0}, PointsBalance: {1}, PointsEarned: {2}, PointsRedeemed: {3}", res.LoyaltyOrderID, res.LoyaltyPointsBalance, res.LoyaltyPointsEarned, res.LoyaltyPointsRedeemed);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void LogItemCardDeleted(ILogWriter log)
        {
            log.Write(LogSeverityLevel.Debug, "Item loyalty card was deleted");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void LogGetCheckOpsFailed(ILogWriter log, int checkId, AtgResult result)
        {
            // Message and UserMessage are joined by ";" with no space, so both texts stay on one
            // line.
            log.Write(LogSeverityLevel.Error, "GetCheckOps failed: CheckId={0}; ErrorCode={1}; Message={2};{3}", checkId, result.Code, result.Message, result.UserMessage);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void LogMemberSessionNotFound(ILogWriter log, int checkId)
        {
            log.Write(LogSeverityLevel.Error, "Member session was not found for check " + checkId);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void LogEmployeeChanged(ILogWriter log, int employeeId, LoginAction action)
        {
            // employeeId is written as a number and action through LoginAction's ToString, on
            // the "DebugEMN8Activity" channel.
            log.WriteCustom("DebugEMN8Activity", "EmployeeChanged: " + employeeId + " -> " + action);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void LogAtgNotReady(ILogWriter log, string procedure)
        {
            log.Write(LogSeverityLevel.Warning, procedure + ": AtgConnect is not ready");
        }

        /// <summary>
        /// Dumps discount sessions and their cache references as indented JSON on the
        /// "DebugEMN8Discounts" channel. Everything, including the channel check and the write,
        /// sits inside the try, so any exception is swallowed and the caller carries on.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DebugLogDiscountsJson(ILogWriter log, string procedure, IList<DiscountSession> discounts, IList<Dictionary<LineKeys.LineKey, CacheEntry>> references)
        {
            try
            {
                // The channel is checked before serializing, so no JSON is built when that debug
                // output is off.
                if (log.IsCustomDeboutOn("DebugEMN8Discounts"))
                {
                    // Null properties are left out, and property names become camelCase through
                    // CamelCasePropertyNamesContractResolver.
                    JsonSerializerSettings jsonconfig = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore, ContractResolver = new CamelCasePropertyNamesContractResolver() };
                    // The anonymous object gives the JSON two top-level keys, "discounts" and
                    // "references", taken from the variable names.
                    var result = new { discounts, references };
                    string json = JsonConvert.SerializeObject(result, Formatting.Indented, jsonconfig);
                    // A null procedure becomes an empty string, so the text still starts with a
                    // newline before the JSON.
                    log.WriteCustom("DebugEMN8Discounts", LogSeverityLevel.Verbose, (procedure ?? string.Empty) + "\n" + json);
                }
            }
            catch
            {
                // Serialization failures are ignored.
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void LogDiscountsFromSnapshot(ILogWriter log, string procedure, IList<DiscountSession> discounts, RegionalCache info)
        {
            // GetAllRegions runs here, outside DebugLogDiscountsJson's try block. A null info or
            // an exception from that call reaches the caller even when the debug channel is off.
            DebugLogDiscountsJson(log, procedure, discounts, info.GetAllRegions());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void LogDiscountChanges(ILogWriter log, string info, List<DiscountSession> list)
        {
            // Writes a header, then the caller's info line, then one line per session from
            // AppendDiscounts, all as a single Verbose message.
            if (log.IsCustomDeboutOn("DebugEMN8Discounts"))
            {
                StringBuilder builder = new StringBuilder();
                builder.AppendLine("Discount changes (*):");
                builder.AppendLine(info);
                // foreach over a null list throws, so the caller must pass a list, though it may
                // be empty.
                AppendDiscounts(list, builder);
                log.WriteCustom("DebugEMN8Discounts", LogSeverityLevel.Verbose, builder.ToString());
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void LogAddedAndRemovedDiscounts(ILogWriter log, List<DiscountSession> removedDiscounts, List<DiscountSession> addedDiscounts)
        {
            // Same layout as LogDiscountChanges, but with added sessions listed before deleted
            // ones, each under its own marker line.
            if (log.IsCustomDeboutOn("DebugEMN8Discounts"))
            {
                StringBuilder builder = new StringBuilder();
                builder.AppendLine("Discount changes (*):");
                builder.AppendLine("* Added discounts *");
                AppendDiscounts(addedDiscounts, builder);
                builder.AppendLine("* Deleted discounts *");
                AppendDiscounts(removedDiscounts, builder);
                log.WriteCustom("DebugEMN8Discounts", LogSeverityLevel.Verbose, builder.ToString());
            }
        }

        #endregion

        #region ApplyDiscountCode

        /// <summary>
        /// Appends one line per session in the form "  |- ref1,ref2 - CODE". The refs are the
        /// ParentRef values of the session's OrderItems, and CODE is GetDiscountCode.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void AppendDiscounts(List<DiscountSession> discounts, StringBuilder builder)
        {
            foreach (DiscountSession d in discounts)
            {
                // A null OrderItems is treated as empty, so such a session still logs as "  |-  -
                // CODE" instead of throwing.
                var infos = d.OrderItems ?? new List<DiscountLink>();
                builder.Append("  |- ")
                    .Append(string.Join(",", Array.ConvertAll(infos.ToArray(), e => e.ParentRef.ToString())))
                    .Append(" - ")
                    .Append(d.GetDiscountCode())
                    .AppendLine();
            }
        }

        /// <summary>
        /// Shares its message text with LogZeroInternalIdFromCode. Here all three values come from
        /// the two OrderItem objects, with the parent's id from GetLinkedRecord.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void LogZeroInternalId(ILogWriter log, OrderItem loyaltyItem, OrderItem parentAtgitem)
        {
            log.Write(LogSeverityLevel.Error, "Loyalty discount internal ID is 0. Id = {0}; DiscountCode = {1}; ParentInternalId = {2}", loyaltyItem.Id, loyaltyItem.DiscountCode, parentAtgitem.GetLinkedRecord());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void LogZeroInternalIdFromCode(ILogWriter log, string loyaltyDeliveryChargeItemId, string discountCode, int id)
        {
            log.Write(LogSeverityLevel.Error, "Loyalty discount internal ID is 0. Id = {0}; DiscountCode = {1}; ParentInternalId = {2}", loyaltyDeliveryChargeItemId, discountCode, id);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void LogPromotionNotFound(ILogWriter log, int checkId, OrderItem promo, OrderItem parentAtgitem)
        {
            log.Write(LogSeverityLevel.Error, "Promotion {0} not found on check {1}. ParentInternalId = {2}", promo.GetLinkedRecord(), checkId, parentAtgitem.GetLinkedRecord());
        }

        /// <summary>
        /// The parent item is not part of the message. Only the promo's linked record, the check
        /// and the result's code and UserMessage are written.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void LogPromotionDeleteFailed(ILogWriter log, int checkId, OrderItem promo, OrderItem parentAtgitem, AtgResult result)
        {
            log.Write(LogSeverityLevel.Error, "Promotion {0} could not be deleted from check {1}. Error = {2}; Message = {3}", promo.GetLinkedRecord(), checkId, result.Code, result.UserMessage);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void LogDiscountCodes(ILogWriter activityLog, List<DiscountCodeItem> discountCodes)
        {
            if (activityLog.IsCustomDeboutOn("DebugEMN8Discounts"))
            {
                // Codes are joined with commas and no spaces. For example, codes A1 and B2 give
                // "Discount codes: A1,B2", and a null code becomes an empty slot.
                activityLog.WriteCustom("DebugEMN8Discounts", LogSeverityLevel.Verbose, "Discount codes: " + string.Join(",", Array.ConvertAll(discountCodes.ToArray(), e => e.DiscountCode)));
            }
        }

        #endregion

        #region UpdateDiscounts

        /// <summary>
        /// Unlike the other "DebugEMN8Discounts" helpers, this one has no IsCustomDeboutOn check,
        /// so every call goes straight to WriteCustom.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void LogDiscountChangeUpdate(ILogWriter log, int discountId, DiscountRules.DiscountChange change, DiscountKind kind)
        {
            // The placeholders are filled out of order: {2} takes kind, {0} takes discountId and
            // {1} takes change, each rendered through its own ToString.
            log.WriteCustom("DebugEMN8Discounts", LogSeverityLevel.Verbose, "UpdateDiscountsDueToDiscountChangeInfo: {2} = {0}, Change = {1}", discountId, change, kind);
        }

        /// <summary>
        /// Writes the discount id and reference of each session as a bracketed list, but only while
        /// feature flag 260 is enabled.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void LogRemovedItems(ILogWriter log, int checkId, List<DiscountSession> list)
        {
            if (global::FeatureFlags.FeatureFlags.IsEnabled(260))
            {
                StringBuilder builder = new StringBuilder();
                foreach (var item in list)
                {
                    builder.Append('[').Append(item.GetDiscountId()).Append(';').Append(item.GetReference()).Append(']');
                    // A comma follows every item, and the one after the last item is removed
                    // below.
                    builder.Append(',');
                }
                if (builder.Length > 0)
                {
                    // Trims the trailing comma, so sessions (5, A) and (7, B) give "[5;A],[7;B]".
                    // An empty list leaves the builder empty, nothing is removed, and the message
                    // still goes out with an empty list.
                    builder.Remove(builder.Length - 1, 1);
                }
                log.Write(LogSeverityLevel.Error, "ApplyDiscountCode found removed items on check {0}: {1}", checkId, builder.ToString());
            }
        }

        #endregion

        #region PromoManager

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void LogPromotionsNull(ILogWriter log, int checkId)
        {
            log.Write(LogSeverityLevel.Error, "GetPromotions returned NULL on check " + checkId);
        }

        #endregion

        #region CompManager

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void LogCompsNull(ILogWriter log, int checkId)
        {
            log.Write(LogSeverityLevel.Error, "GetComps returned NULL on check " + checkId);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void LogListNull(ILogWriter log, Type type, int checkId)
        {
            // The type's Name is written without its namespace, and checkId is passed already
            // turned into a string.
            log.Write(LogSeverityLevel.Error, "List of {0} on check {1} is NULL.", type.Name, checkId.ToString());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void LogCompNotFound(ILogWriter log, string discountSku, int id)
        {
            log.Write(LogSeverityLevel.Error, "Could not find comp: DiscountSku={0}; MappedId={1}", discountSku ?? "null", id);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void LogEntityNotFound(ILogWriter log, string compGroupType, string discountSku, int id)
        {
            // The placeholders run out of order. {2} at the front takes compGroupType, and a null
            // group type is written as "Unknown".
            log.Write(LogSeverityLevel.Error, "Could not find {2}: DiscountSku={0}; MappedId={1}", discountSku ?? "null", id, compGroupType ?? "Unknown");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void LogCompApplyFailed(ILogWriter log, CompType compType, Entry entry, AtgResult res)
        {
            log.Write(LogSeverityLevel.Error, "ApplyDiscount failed to apply comp {0} to entry {1}, because ApplyComp failed with error {2}: {3}", compType.Id, (object)entry?.Id ?? "null", res.Code, res.UserMessage);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void LogDiscountApplyFailed(ILogWriter log, object compGroupType, Entry entry, AtgResult res)
        {
            // Picks the comp or promo message by runtime type. Any other object, including null,
            // writes nothing.
            if (compGroupType is CompType)
            {
                LogCompApplyFailed(log, compGroupType as CompType, entry, res);
            }
            else if (compGroupType is PromoType)
            {
                LogPromoApplyFailed(log, compGroupType as PromoType, entry, res);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void LogCompNotFoundOnCheck(ILogWriter log, int checkId, OrderItem promo, OrderItem parentAtgitem)
        {
            // Like LogPromotionNotFound but for comps: the promo item's linked record, the check
            // id, then the parent's linked record.
            log.Write(LogSeverityLevel.Error, "Comp {0} not found on check {1}. ParentInternalId = {2}", promo.GetLinkedRecord(), checkId, parentAtgitem.GetLinkedRecord());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void LogCompNotFoundById(ILogWriter log, int checkId, int id, int parentAtginternalId)
        {
            // Same text as LogCompNotFoundOnCheck, for callers that hold plain ids instead of
            // OrderItem objects.
            log.Write(LogSeverityLevel.Error, "Comp {0} not found on check {1}. ParentInternalId = {2}", id, checkId, parentAtginternalId);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void LogCompDeleteFailed(ILogWriter log, int checkId, OrderItem promo, OrderItem parentAtgitem, AtgResult result)
        {
            log.Write(LogSeverityLevel.Error, "Comp {0} could not be deleted from check {1}. Error = {2}; Message = {3}", promo.GetLinkedRecord(), checkId, result.Code, result.UserMessage);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void LogItemDeleteFailed(ILogWriter log, int checkId, int id, string groupType, AtgResult result)
        {
            // {4} at the front takes groupType, so the line starts with the kind of item, for
            // example "Comp 12 could not be deleted from check 3...".
            log.Write(LogSeverityLevel.Error, "{4} {0} could not be deleted from check {1}. Error = {2}; Message = {3}", id, checkId, result.Code, result.UserMessage, groupType);
        }

        #endregion

        #region Entries

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void LogEntryRemoved(ILogWriter log, IMemberEntryInfo entry, int checkId)
        {
            // Goes to the debug channel at Verbose level, not to Error. GetEntryId is called on
            // entry, so entry must be non-null.
            log.WriteCustom("DebugEMN8Discounts", LogSeverityLevel.Verbose, "Loyalty Entry {0} removed from check {1}", entry.GetEntryId(), checkId);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void LogEntryTransferred(ILogWriter log, IMemberEntryInfo entry, int checkId)
        {
            log.WriteCustom("DebugEMN8Discounts", LogSeverityLevel.Verbose, "Loyalty Entry {0} transfered to check {1}", entry.GetEntryId(), checkId);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void LogCheckSessionNotFound(ILogWriter log, int checkId)
        {
            log.Write(LogSeverityLevel.Error, "Check session was not found for check " + checkId);
        }

        #endregion

        #region Pay

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void LogPaymentApplyFailed(ILogWriter log, int checkId, AtgResult result)
        {
            // Only the result's Code and UserMessage are written. Message is not.
            log.Write(LogSeverityLevel.Error, "Failed to apply payment to check {0}. Error = {1}; Message = {2}", checkId, result.Code, result.UserMessage);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void LogTenderNotFound(ILogWriter log, int tenderId)
        {
            log.Write(LogSeverityLevel.Error, "Could not find tender: TenderId={0}", tenderId);
        }

        #endregion

        #region DiscountsResolver

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void LogDiscountMultipleItems(ILogWriter log, DiscountLink lastDiscount, DiscountLink discountedItemInfo)
        {
            // The code comes from lastDiscount. The first bracketed ref is
            // discountedItemInfo.ParentRef and the second is lastDiscount.ParentRef.
            log.Write(LogSeverityLevel.Error, "Loyalty discount {0} discounts multiple items [{1}, {2}]!", lastDiscount.Item.DiscountCode, discountedItemInfo.ParentRef, lastDiscount.ParentRef);
        }

        #endregion

        #region CheckUtils

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void LogConfigEmpty(ILogWriter log, string collectionName)
        {
            // {0} appears twice, so collectionName is used in both places. For example, "Tenders"
            // gives "Tenders are empty. ... or Tenders are suppressed in ...".
            log.Write(LogSeverityLevel.Warning, "{0} are empty. AtgConnect is not ready or {0} are suppressed in DATA\\AlohaTransactionGateway.AtgConnect.cfg", collectionName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void LogFailedResult(ILogWriter log, string method, AtgResult result)
        {
            // Writes only when AtgResult.Failed reports the result as failed. Otherwise the call
            // does nothing.
            if (AtgResult.Failed(result))
            {
                log.Write(LogSeverityLevel.Error, "{0} Code: {1}; Message: {2}; UserMessage: {3}", method, result.Code, result.Message, result.UserMessage);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void LogOperationNullCheck(ILogWriter log, CheckSnapshot checkSnapshot, CheckSessionManager session, int checkId, string operationName)
        {
            // Names whichever of the two objects is null. If neither is null, the name stays empty
            // and the Alert line is still written with a blank name.
            string nullValueName = string.Empty;
            if (checkSnapshot == null && session == null)
            {
                nullValueName = "CheckSnapshot and CheckSession";
            }
            else if (checkSnapshot == null)
            {
                nullValueName = "CheckSnapshot";
            }
            else if (session == null)
            {
                nullValueName = "CheckSession";
            }

            // Alert is the level used for this case, where an operation had to be skipped because
            // check state was missing.
            log.Write(LogSeverityLevel.Alert, "Cannot perform operation {0} on check {1}: {2} is NULL", operationName, checkId, nullValueName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void LogClosedCheckUpdate(ILogWriter log, MemberCheckInfo check)
        {
            // The check id comes from GetCheckId, so check must be non-null.
            log.Write(LogSeverityLevel.Warning, "UpdateDiscounts will not be performed, because check {0} is closed.", check.GetCheckId());
        }

        #endregion
    }
}
