using System;

namespace DaltaDex.eFreq.EnterpriseLoyalty
{
    /// <summary>
    /// Card series identified by a prefix only, without number ranges.
    /// </summary>
    [Serializable]
    public class LoyaltyCardSeriesInfo
    {
        public string Prefix { get; set; }
        public bool RequireManagerApproval { get; set; }
        /// <summary>
        /// A flag that indicates if the card series is single-use (0-not single use; 1-single use)
        /// </summary>
        public long SingleUseFlag { get; set; }
    }
}
