/*
 * Static predicates over AtgConnect.Entry that compare its level, type and modifier codes with
 * fixed values.
 */
namespace EntryPredicates
{
    using System.Runtime.CompilerServices;

    /// <summary>
    ///     Handy utility functions for the AtgConnect.Entry class.
    /// </summary>
    internal class EntryChecks
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsLeveled(AtgConnect.Entry entry)
        {
            // Reads entry without a null test, unlike the type-code checks, so callers must pass a
            // non-null entry.
            return entry.Level > 0 && entry.ModCode != null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsTypeCode134(AtgConnect.Entry entry)
        {
            // A null entry yields false instead of throwing.
            return entry != null && entry.Type == 134u;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool HasSpecialModifier(AtgConnect.Entry entry)
        {
            // True for exactly the two listed modifier codes and no others.
            return entry.ModifierCode == 8u ||
                   entry.ModifierCode == 12u;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsTypeCode102(AtgConnect.Entry entry)
        {
            return entry != null && entry.Type ==
                   102u;
        }
    }
}
