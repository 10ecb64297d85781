namespace Loyalty.PromoEvents
{
	/// <summary>
	/// Carries one promotion event as the FOH passes it: table, check, manager, employee, promotion and promo.
	/// </summary>
	internal struct PromoChangedEventArgs
	{
		public int tableId;
		public int checkId;
		public int managerId;
		public int employeeId;
		public int promotionId;
		public int promoId;

		public PromoChangedEventArgs(int tableId, int checkId, int managerId, int employeeId, int promotionId, int promoId)
		{
			this.tableId = tableId;
			this.checkId = checkId;
			this.managerId = managerId;
			this.employeeId = employeeId;
			this.promotionId = promotionId;
			this.promoId = promoId;
		}

		public override string ToString()
		{
			return string.Format("PromoChangedEventArgs({0}, {1}, {2}, {3}, {4}, {5})", tableId, checkId, employeeId, managerId, promotionId, promoId);
		}
	}
}

namespace Loyalty.CompEvents
{
	/// <summary>
	/// Carries one comp event as the FOH passes it: table, check, manager, employee, comp type and comp.
	/// </summary>
	internal struct CompChangedEventArgs
	{
		public int tableId;
		public int checkId;
		public int managerId;
		public int employeeId;
		public int compTypeId;
		public int compId;

		public CompChangedEventArgs(
			int tableId,
			int checkId,
			int managerId,
			int employeeId,
			int compTypeId,
			int compId)
		{
			this.tableId = tableId;
			this.checkId = checkId;
			this.managerId = managerId;
			this.employeeId = employeeId;
			this.compTypeId = compTypeId;
			this.compId = compId;
		}

		public override string ToString()
		{
			return string.Format("CompChangedEventArgs({0}, {1}, {2}, {3}, {4}, {5})", tableId, checkId, employeeId, managerId, compTypeId, compId);
		}
	}
}
