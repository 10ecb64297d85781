/*
 * Two nested static classes turn an item or a promo into an identifier picked by a column enum.
 * Each has a private resolver that returns the text id for text columns, empty when the input or
 * text is null, or returns null and puts the numeric id in the out parameter for the Id column.
 * The string methods fall back to that number as text, and the Int methods parse any text, keeping
 * 0 when parsing fails. The item path logs entry and return through the ILogWriter and turns any
 * exception into a logged empty string; the promo path does no logging and lets the exception
 * propagate.
 */
namespace LoyaltyLookups
{
    using System;
    using System.Runtime.CompilerServices;
    using TelteBex;
    using AtgConnect;
    using Zallenix.Loyalty.JALLAREL;

    internal static class LoyaltyHelpers
    {
        public static class ItemLoyalty
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static string GetLoyaltyId(Item item, ItemIdColumn idColumn, ILogWriter writer)
            {
                writer.WriteFunctionStart(3, "GetLoyaltyId", item, idColumn);
                long itemId;
                // A null result means the Id column was chosen and itemId holds the number; any
                // other result, even empty, is returned as is.
                var result = ResolveLoyaltyId(item, idColumn, writer, out itemId);
                return writer.WriteFunctionReturning(3, "GetLoyaltyId", result ?? itemId.ToString());
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static long GetLoyaltyIdInt(Item item, ItemIdColumn idColumn, ILogWriter writer)
            {
                writer.WriteFunctionStart(3,
                    "GetLoyaltyIdInt", item, idColumn);
                long itemId;
                var result = ResolveLoyaltyId(item, idColumn, writer, out itemId);
                if (result != null)
                {
                    // TryParse overwrites itemId, leaving 0 when the text is empty or not a whole
                    // number; e.g. "42" gives 42 and "A7" gives 0.
                    Int64.TryParse(result, out itemId);
                }
                return writer.WriteFunctionReturning(3, "GetLoyaltyIdInt", itemId);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            private static string ResolveLoyaltyId(Item item, ItemIdColumn idColumn, ILogWriter writer, out long id)
            {
                writer.WriteFunctionStart(3, "GetLoyaltyId", item, idColumn);
                // Assigned first so the out value is set on every return path, including the
                // catch.
                id = 0;
                try
                {
                    if (item == null)
                    {
                        // A null item gives an empty string rather than null, so callers treat it
                        // as a text id and never read id.
                        return String.Empty;
                    }
                    switch (idColumn)
                    {
                        case ItemIdColumn.ChitName:
                            if (item.ChitNames.Count >= 1)
                            {
                                // A null name becomes empty so that null stays reserved for the Id
                                // column.
                                return item.ChitNames[0] ?? String.Empty;
                            }
                            writer.Write(LogSeverityLevel.Warning,
                                "{0} missing ChitNames[0]", item);
                            return String.Empty;
                        case ItemIdColumn.ChitName2:
                            if (item.ChitNames.Count >= 2)
                            {
                                return item.ChitNames[1] ?? String.Empty;
                            }
                            writer.Write(LogSeverityLevel.Warning,
                                "{0} missing ChitNames[1]", item);
                            return String.Empty;
                        case ItemIdColumn.Id:
                            id = item.Id;
                            // Null tells the public wrappers to use the numeric id instead.
                            return null;
                        default:
                            throw new NotImplementedException(
                                "GetLoyaltyId is not implemented for " + idColumn);
                    }
                }
                catch (Exception ex)
                {
                    // Any exception, including the one thrown for an unsupported column, is logged
                    // here and becomes an empty string, so callers never see it.
                    writer.WriteException("GetLoyaltyId", ex, "GetLoyaltyId", 53);
                    return String.Empty;
                }
                finally
                {
                    // Runs on every path, so the start record written above is always paired with
                    // an end record.
                    writer.WriteFunctionEnd(3, "GetLoyaltyId");
                }
            }
        }

        public static class PromoComboIds
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static string GetPromoCode(PromoType promo, ComboIdColumn idColumn)
            {
                long id;
                // Same null convention as the item path: text codes come back directly, and the Id
                // column falls back to the number as text.
                return ResolvePromoCode(promo, idColumn, out id) ?? id.ToString();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static long GetPromoCodeInt(PromoType promo, ComboIdColumn idColumn)
            {
                long id;
                var result = ResolvePromoCode(promo, idColumn, out id);
                if (result != null)
                {
                    // Text codes that are empty or not numeric leave id at 0.
                    Int64.TryParse(result, out id);
                }
                return id;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static bool IsComboKind(PromoType promo)
            {
                // A null promo is never a combo; otherwise only the two listed kinds count.
                return promo != null && (promo.Kind == 2 || promo.Kind == 6);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            private static string ResolvePromoCode(PromoType promo, ComboIdColumn idColumn, out long id)
            {
                id = 0;
                if (promo == null)
                {
                    return String.Empty;
                }
                switch (idColumn)
                {
                    case ComboIdColumn.Highcode:
                        return promo.Highcode ?? String.Empty;
                    case ComboIdColumn.Lowcode:
                        return promo.Lowcode ?? String.Empty;
                    case ComboIdColumn.Id:
                        id = promo.Id;
                        return null;
                    default:
                        // Unlike the item resolver, nothing here catches this, so it reaches the
                        // caller.
                        throw new NotImplementedException(
                            "GetLoyaltyId is not implemented for " + idColumn);
                }
            }
        }
    }
}
