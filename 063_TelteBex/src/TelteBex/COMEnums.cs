namespace TelteBex
{
    /// <summary>Object and enum ids of the POS COM interface.</summary>
    public enum COMEnums
    {
        /// <summary>The check object class (540).</summary>
        INTERNAL_CHECKS = 540
    }
}
