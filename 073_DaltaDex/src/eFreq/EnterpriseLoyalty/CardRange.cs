/*
 * Serializable pair of long bounds marking a range of card numbers.
 */
using System;


namespace DaltaDex.eFreq.EnterpriseLoyalty
{
    [Serializable]
    public class CardRange
    {
        public long RangeStart { get; set; }
        public long RangeEnd { get; set; }
    }
}
