using System;
using System.Collections.Generic;

namespace TelteBex
{
    /// <summary>A loyalty member on a check: the card and the check entries assigned to it.</summary>
    [Serializable]
    public class LoyaltyMemberCheckInfo
    {
        public string CardNumber { get; set; }

        public IList<int> EntryIds { get; set; }
    }
}
