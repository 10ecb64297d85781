using System;
using System.Collections.Generic;

namespace DaltaDex.eFreq.EnterpriseLoyalty
{
    /// <summary>
    /// Card series, identified by a prefix, with its number ranges and approval rule.
    /// </summary>
    [Serializable]
    public class CardSeriesInfo
    {
        public string Prefix { get; set; }
        public List<CardRange> CardRanges { get; set; }
        public bool RequireManagerApproval { get; set; }

        /// <summary>
        /// A flag that indicates if the card series is single-use (0-not single use; 1-single use)
        /// </summary>
        public long SingleUseFlag { get; set; }
       
    }
}
