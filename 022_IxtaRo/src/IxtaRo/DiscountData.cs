/*
 * Holds one discount's database id, entry id, comp-or-promo type and amount, plus card prefix,
 * coupon-length, numeric-only and voucher-print settings, and is marked serializable. Every
 * property passes straight through to its backing field with no validation. The parameterless
 * constructor only sets the type to NONE; the four-argument one fills the id, entry id, type and
 * amount and leaves the rest at defaults.
 */
using System;

namespace IxtaRo
{
	[Serializable]
	public class DiscountData
	{
		private int discountDBId;
		private double discountAmount;
		private int discountEntryId;

		private DiscountType compOrPromo;
		private bool eFreqTypeValue;
		private bool thruEFreq;
		/// <summary>
		/// Stays null until set; neither constructor assigns it.
		/// </summary>
		private string cardPrefix;

		private bool isNumericOnly;
		private int couponLength;
		private bool printVoucher;

		public int DiscountDBId
		{
			get
			{
				return discountDBId;
			}
			set
			{
				discountDBId = value;
			}
		}

		public double DiscountAmount
		{
			get
			{
				return discountAmount;
			}
			set
			{
				discountAmount = value;
			}
		}

		public int DiscountEntryId
		{
			get
			{
				return discountEntryId;
			}
			set
			{
				discountEntryId = value;
			}
		}

		public DiscountType CompOrPromo
		{
			get
			{
				return compOrPromo;
			}
			set
			{
				compOrPromo = value;
			}
		}

		public bool eFreqType
		{
			get
			{
				return eFreqTypeValue;
			}
			set
			{
				eFreqTypeValue = value;
			}
		}

		public bool ThruEFreq
		{
			get
			{
				return thruEFreq;
			}
			set
			{
				thruEFreq = value;
			}
		}

		public string CardPrefix
		{
			get
			{
				return cardPrefix;
			}
			set
			{
				cardPrefix = value;
			}
		}

		public bool IsNumericOnly
		{
			get
			{
				return isNumericOnly;
			}
			set
			{
				isNumericOnly = value;
			}
		}

		public int CouponLength
		{
			get
			{
				return couponLength;
			}
			set
			{
				couponLength = value;
			}
		}

		public bool PrintVoucher
		{
			get
			{
				return printVoucher;
			}
			set
			{
				printVoucher = value;
			}
		}

		/// <summary>
		/// Sets the type explicitly rather than relying on the enum's zero value.
		/// </summary>
		public DiscountData()
		{
			this.CompOrPromo = DiscountType.NONE;
		}

		/// <summary>
		/// The settings fields stay false, zero or null here.
		/// </summary>
		public DiscountData(int promoOrCompEntryIdonCheck, int discountId, DiscountType compOrPromo, double discountAmount)
		{
			this.DiscountEntryId = promoOrCompEntryIdonCheck;
			this.DiscountDBId = discountId;
			this.CompOrPromo = compOrPromo;
			this.DiscountAmount = discountAmount;
		}

		/// <summary>
		/// Shows only type and database id; a default-constructed instance gives "DiscountData:
		/// NONE, DiscountDBId: 0".
		/// </summary>
		public override string ToString()
		{
			return string.Format("DiscountData: {0}, DiscountDBId: {1}", CompOrPromo, DiscountDBId);
		}
	}
}
