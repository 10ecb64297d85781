using System;

namespace DaltaDex
{
    [Serializable]
    public class QueuedRewardInfo
    {
		public string RewardName;

		public QueuedRewardInfo() {}

		/// <summary>
		/// A null source yields an empty instance instead of throwing.
		/// </summary>
		public QueuedRewardInfo(QueuedRewardInfo rhs)
		{
			if (rhs != null)
				RewardName = rhs.RewardName;
		} // public QueuedRewardInfo(QueuedRewardInfo rhs)
	} // public class QueuedRewardInfo
} // namespace DaltaDex
