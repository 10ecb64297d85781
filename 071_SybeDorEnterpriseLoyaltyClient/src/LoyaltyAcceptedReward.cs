/*
 * An empty reward type, passed in lists to the interface's AcceptRewards.
 */
using TelteBex;

namespace SybeDorEnterpriseLoyaltyClient
{
    public class LoyaltyAcceptedReward
    {

    }
}
