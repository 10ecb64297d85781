using System.Collections.Generic;
using Zallenix.Loyalty.JALLAREL.WebService;
using Checkout;
using Checkout.Status;

namespace Loyalty.SplitMembers
{
	/// <summary>
	/// A member carried over a split check: its member entry, its check session, whether the check
	/// had a mobile transaction, and the check id and discount codes read from the session.
	/// </summary>
	internal class SplitCheckMember
	{
		private IMemberEntryInfo _memberEntry;
		private int _checkId;
		private CheckSessionManager _checkSession;
		private bool _hasMobileTransaction;
		private IList<DiscountCodeItem> _discountCodes;

		/// <summary>
		/// checkSession must not be null. CheckId and DiscountCodes are read from it only here, so
		/// replacing CheckSession later does not refresh them.
		/// </summary>
		public SplitCheckMember(IMemberEntryInfo memberEntry, CheckSessionManager checkSession, bool hasMobileTransaction)
		{
			MemberEntry = memberEntry;
			CheckSession = checkSession;
			HasMobileTransaction = hasMobileTransaction;
			CheckId = checkSession.CheckId();
			DiscountCodes = checkSession.GetDiscountCodeItems();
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

		public CheckSessionManager CheckSession
		{
			get { return _checkSession; }
			set { _checkSession = value; }
		}

		public bool HasMobileTransaction
		{
			get { return _hasMobileTransaction; }
			set { _hasMobileTransaction = value; }
		}

		public IList<DiscountCodeItem> DiscountCodes
		{
			get { return _discountCodes; }
			set { _discountCodes = value; }
		}
	}
}
