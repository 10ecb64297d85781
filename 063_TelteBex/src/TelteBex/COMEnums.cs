namespace TelteBex
{
    /// <summary>Object and enum ids of the POS COM interface.</summary>
    public enum COMEnums
    {
        /// <summary>The check object class (540).</summary>
        INTERNAL_CHECKS = 540,
        /// <summary>The terminal's current check, under the terminal info object (722).</summary>
        AtgCheckID = 722,
        /// <summary>The terminal's current table, under the terminal info object (728).</summary>
        AtgTableID = 728
    }
}
