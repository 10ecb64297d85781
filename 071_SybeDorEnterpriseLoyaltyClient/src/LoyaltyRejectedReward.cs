/*
 * An empty reward type, passed in lists to AcceptRewards as rejected ones.
 */
using TelteBex;

namespace SybeDorEnterpriseLoyaltyClient
{
    public class LoyaltyRejectedReward
    {

    }
}
