/*
 * Serializable description of a comp or promo discount on a check, with its database ID, amount,
 * entry ID and coupon settings; ToString reports only the type and the database ID.
 */
using System;
using TelteBex;

namespace DaltaDex
{
	[Serializable]
	public class DiscountData
	{
        public int DiscountDBId { get; set; }
        public double DiscountAmount { get; set; }
        public int DiscountEntryId { get; set; }
        /// <summary>
        /// Defaults to Comp when built without arguments; the four-argument constructor takes the
        /// value from its caller.
        /// </summary>
        public DiscountType CompOrPromo { get; set; }
        public bool eFreqType { get; set; }
        public bool ValidateThroughEfrequency { get; set; }
        public string CardPrefix { get; set; }
        public bool IsNumericOnly { get; set; }
        public int CouponLength { get; set; }
        public bool PrintVoucher { get; set; }

        /// <summary>
        /// Creates and intializes a new instance of DiscountData.
        /// </summary>
        public DiscountData() { CompOrPromo = DiscountType.Comp; }

        /// <summary>
        /// Sets only the entry ID, database ID, type and amount; the card and coupon settings keep
        /// their defaults (false, null, 0).
        /// </summary>
        public DiscountData(int promoOrCompEntryIdonCheck, int discountId, DiscountType compOrPromo, double discountAmount)
		{
			DiscountEntryId = promoOrCompEntryIdonCheck;
			DiscountDBId = discountId;
			this.CompOrPromo = compOrPromo;
			DiscountAmount = discountAmount;
		}

		/// <summary>
		/// DiscountData ToString. format := "DiscountData: [comp/promo], DiscountDBId: #"
		/// </summary>
		/// <returns>String</returns>
		public override string ToString()
		{
			return string.Format("DiscountData: {0}, DiscountDBId: {1}", CompOrPromo, DiscountDBId);
		}
	}
}
