/*
 * Collects what a remote loyalty assignment produced: complete or abort arguments, plus any
 * proposed rewards.
 */
using System.Collections.Generic;

namespace BraviRel
{
    public class RemoteLoyaltyAssignmentResults
    {
        public RemoteLoyaltyAssignmentResults()
        {
            AssignCompleteArgs = null;
            AssignAbortArgs = null;
            // Starts as an empty list, not null, so callers can add rewards straight away.
            ProposeRewardArgs = new List<DaltaDex.ProposedRewardsArgs>();
        }

        public DaltaDex.AssignCompleteArgs AssignCompleteArgs { get; set; }
        public DaltaDex.AssignAbortArgs AssignAbortArgs { get; set; }
        public List<DaltaDex.ProposedRewardsArgs> ProposeRewardArgs { get; set; }
    }
}
