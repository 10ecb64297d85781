/*
 * Holds a bonus plan's name, balance and reward figures as strings, plus its queued rewards; the
 * copy constructor gives the copy its own array of new reward objects.
 */
using System;

namespace DaltaDex
{
    [Serializable]
    public class BonusPlanInfo
    {
		public string Name;
		public string CurrentBalance;
		public string NextReward;
		public string NextRewardThreshold;
		public QueuedRewardInfo[] QueuedRewards;

		public BonusPlanInfo() {}

		public BonusPlanInfo(BonusPlanInfo rhs)
		{
			// A null source leaves every field at its default instead of throwing.
			if (rhs != null)
			{
				Name = rhs.Name;
				CurrentBalance = rhs.CurrentBalance;
				NextReward = rhs.NextReward;
				NextRewardThreshold = rhs.NextRewardThreshold;
				if (rhs.QueuedRewards != null)
				{
					QueuedRewards = new QueuedRewardInfo[rhs.QueuedRewards.Length];
					for (int i = 0; i < rhs.QueuedRewards.Length; ++i)
						QueuedRewards[i] = new QueuedRewardInfo(rhs.QueuedRewards[i]);
				}
			}
		} // public BonusPlanInfo(BonusPlanInfo rhs)
    } // public class BonusPlanInfo
} // namespace DaltaDex
