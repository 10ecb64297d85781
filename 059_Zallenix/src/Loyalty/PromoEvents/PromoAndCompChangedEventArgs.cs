namespace Loyalty.PromoEvents
{
	/// <summary>
	/// Carries one promotion change: who, how much, and the status before and after.
	/// </summary>
	internal struct PromoChangedEventArgs
	{
		public int promoId;
		public int customerId;
		public int points;
		public int amount;
		public int oldStatus;
		public int newStatus;

		public PromoChangedEventArgs(int promoId, int customerId, int points, int amount, int oldStatus, int newStatus)
		{
			this.promoId = promoId;
			this.customerId = customerId;
			this.points = points;
			this.amount = amount;
			this.oldStatus = oldStatus;
			this.newStatus = newStatus;
		}

		public override string ToString()
		{
			return string.Format("PromoChangedEventArgs({0}, {1}, {2}, {3}, {4}, {5})", promoId, customerId, amount, points, oldStatus, newStatus);
		}
	}
}

namespace Loyalty.CompEvents
{
	/// <summary>
	/// Carries one comp change. The constructor takes amount before points, the reverse of
	/// PromoChangedEventArgs, and both are int, so swapped arguments still compile.
	/// </summary>
	internal struct CompChangedEventArgs
	{
		public int compId;
		public int customerId;
		public int amount;
		public int points;
		public int oldStatus;
		public int newStatus;

		public CompChangedEventArgs(
			int compId,
			int customerId,
			int amount,
			int points,
			int oldStatus,
			int newStatus)
		{
			this.compId = compId;
			this.customerId = customerId;
			this.amount = amount;
			this.points = points;
			this.oldStatus = oldStatus;
			this.newStatus = newStatus;
		}

		public override string ToString()
		{
			return string.Format("CompChangedEventArgs({0}, {1}, {2}, {3}, {4}, {5})", compId, customerId, points, amount, oldStatus, newStatus);
		}
	}
}
