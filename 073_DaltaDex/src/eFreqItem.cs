using System;
using TelteBex;


namespace DaltaDex
{
    /// <summary>
    /// Represents an item that receives a discount.
    /// </summary>
	[Serializable]
	public class eFreqItem
	{
		/// <summary>
		/// Serializable check item with its own discount details, sent by value.
		/// </summary>
		public uint ItemId { get; set; }
		public uint OrderMode { get; set; }
		public uint CheckItemEntryID { get; set; }
		public uint ParentCheckItemEntryId { get; set; }
        public Double Price { get; set; }
        public Double DiscountedPrice { get; set; }
		public int OrderTime { get; set; }
        public DiscountType CompOrPromo { get; set; }
        public DiscountData DiscountDataOnItem { get; set; }
        public int ItemType { get; set; }
        public Int32 SplitFactor { get; set; }
        public Boolean SplitPrimary { get; set; }
        public DiscountType DiscountedByCompOrPromo { get; set; }

        public eFreqItem() { }
      
        /// <summary>
        /// Initializes a new instance of eFreqItem
        /// </summary>
        /// <param name="itemId">
        /// <para>The ID of the menu item in the store database.</para>
        /// </param>
        /// <param name="price">
        /// <para>The price of the item before the discount is applied.</para>
        /// </param>
        /// <param name="discountedPrice">
        /// <para>The price of the item after the discount is applied.</para>
        /// </param>
        /// <param name="orderMode">
        /// <para>The order mode of the item.</para>
        /// </param>
        /// <param name="checkItemEntryID">
        /// <para>The entry ID of this item in the store check.</para>
        /// </param>
        /// <param name="parentCheckItemEntryId">
        /// <para>The entry ID of the parent item in the store check (for modifier items).</para>
        /// </param>
        /// <param name="orderTime">
        /// <para>The time of the order. This is returned by the item cost API.</para>
        /// </param>
        /// <param name="compOrpromo">
        /// <para>Indicates the more of the item (Comp/Promo/None) </para>
        /// </param>
        public eFreqItem(uint itemId, Double price, Double discountedPrice, uint orderMode, uint checkItemEntryID, uint parentCheckItemEntryId, int orderTime, DiscountType compOrpromo, DiscountData discountData, Int32 splitFactor, Boolean splitPrimary, DiscountType discountedByCompOrPromo)
        {
            ItemId = itemId;
            Price = price;
            DiscountedPrice = discountedPrice;
            OrderMode = orderMode;
            CheckItemEntryID = checkItemEntryID;
            ParentCheckItemEntryId = parentCheckItemEntryId;
            OrderTime = orderTime;
            CompOrPromo = compOrpromo;
            SplitFactor = splitFactor;
            SplitPrimary = splitPrimary;

            // Copies only the four core discount fields, so the card prefix, coupon and flag
            // values of the source are not carried over.
            if (discountData != null)
            {
                DiscountDataOnItem = new DiscountData(discountData.DiscountEntryId, discountData.DiscountDBId, discountData.CompOrPromo, discountData.DiscountAmount);
            }
            else 
            { 
                DiscountDataOnItem = null; 
            }

            DiscountedByCompOrPromo = discountedByCompOrPromo;
		}
		
		/// <summary>
		/// Returns a string representation of this instance.
		/// </summary>
		/// <returns>
		/// <para>A string the contains the item id order mode, check item entry ID, and order time.</para>
		/// </returns>
		public override string ToString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();

			sb.AppendLine("eFreqItem");
			sb.AppendFormat("ItemId == {0}\n", ItemId);
			sb.AppendFormat("Price == {0}\n", Price);
			sb.AppendFormat("DiscountedPrice == {0}\n", DiscountedPrice);
			sb.AppendFormat("OrderMode == {0}\n", OrderMode);
			sb.AppendFormat("CheckItemEntryID == {0}\n", CheckItemEntryID);
			sb.AppendFormat("ParentCheckItemEntryId == {0}\n", ParentCheckItemEntryId);
			sb.AppendFormat("OrderTime == {0}\n", OrderTime);
			// TimeHandler.ConvertToDateTime turns the integer order time into a readable date for
			// this text.
			sb.AppendFormat("OrderTime(DateTime) == {0}\n", TimeHandler.ConvertToDateTime(OrderTime));
            sb.AppendFormat("CompOrPromo == {0}\n", CompOrPromo);
            sb.AppendFormat("SplitFactor == {0}\n", SplitFactor);
            sb.AppendFormat("SplitPrimary == {0}\n", SplitPrimary);
            sb.AppendFormat("DiscountDataOnItem == {0}\n", DiscountDataOnItem == null ? "<null>" : DiscountDataOnItem.ToString());
            sb.AppendFormat("DiscountedByCompOrPromo == {0}\n", DiscountedByCompOrPromo);

			return sb.ToString();
		}
	}
}
