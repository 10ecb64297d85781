using System.Collections.Generic;
using Zallenix.Loyalty.JALLAREL.WebService;
using Checkout;
using Checkout.Status;

namespace Loyalty.PromoSessions
{
	/// <summary>
	/// Holds one promotion session's check id, discount codes and applied state for a check session.
	/// </summary>
	internal class PromoSession
	{
		private IMemberEntryInfo _memberEntry;
		private int _checkId;
		private CheckSessionManager _result;
		private bool _isApplied;
		private IList<DiscountCodeItem> _discountCodes;

		/// <summary>
		/// result must not be null. CheckId and DiscountCodes are read from it only here, so
		/// replacing Result later does not refresh them.
		/// </summary>
		public PromoSession(IMemberEntryInfo memberEntry, CheckSessionManager result, bool isApplied)
		{
			MemberEntry = memberEntry;
			Result = result;
			IsApplied = isApplied;
			CheckId = result.CheckId();
			DiscountCodes = result.GetDiscountCodeItems();
		}

		public IMemberEntryInfo MemberEntry
		{
			get { return _memberEntry; }
			set { _memberEntry = value; }
		}

		public int CheckId
		{
			get { return _checkId; }
			set { _checkId = value; }
		}

		public CheckSessionManager Result
		{
			get { return _result; }
			set { _result = value; }
		}

		public bool IsApplied
		{
			get { return _isApplied; }
			set { _isApplied = value; }
		}

		public IList<DiscountCodeItem> DiscountCodes
		{
			get { return _discountCodes; }
			set { _discountCodes = value; }
		}
	}
}
