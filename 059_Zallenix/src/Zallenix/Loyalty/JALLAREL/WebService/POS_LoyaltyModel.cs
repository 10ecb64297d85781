using System.Collections.Generic;
using Newtonsoft.Json;

namespace Zallenix.Loyalty.JALLAREL.WebService
{
	public class DiscountOrderItem
	{
		public string Id { get; set; }
		public string Description { get; set; }
		public string Type { get; set; }
		public string Reference { get; set; }
		public double Price { get; set; }
		public string DiscountCode { get; set; }
		public int LoyaltyCost { get; set; }

		/// <summary>
		/// Marked JsonIgnore, so it is never written to or read from the loyalty server's JSON and
		/// stays local to this side of the connection.
		/// </summary>
		[JsonIgnore]
		internal int LoyaltyPoints { get; set; }
		
		/// <summary>
		/// Also excluded from JSON, so the cached detail never travels with the discount.
		/// </summary>
		[JsonIgnore]
		internal CacheRegion Detail { get; set; }
	}

	public class DiscountCodeItem
	{
		public string DiscountCode { get; set; }
		
		/// <summary>
		/// Internal with no JsonProperty, so Newtonsoft's default resolver skips it and only
		/// DiscountCode is sent.
		/// </summary>
		internal string Name { get; set; }
		
		/// <summary>
		/// Kept so the deserializer can build an instance without a code; otherwise the only
		/// constructor would require one.
		/// </summary>
		public DiscountCodeItem()
		{
		}

		public DiscountCodeItem(string code)
		{
			this.DiscountCode = code;
		}
	}

	public class PaymentItem
	{
		public string PaymentType { get; set; }
		public string CardType { get; set; }
		public double Amount { get; set; }
		public string MaskedCardNumber { get; set; }
		public string Details { get; set; }
	}

	public class Order {
		public int PosOrderId { get; set; }
		public double OrderSubTotal { get; set; }
		public double OrderTotal { get; set; }
		public double OrderTax { get; set; }
		public string Destination { get; set; }
		public string Reference { get; set; }
		public long PosTransactionTime { get; set; }
		public List<OrderItem> LineItems { get; set; }
		public List<TaxItem> Taxes { get; set; }
		public List<DiscountOrderItem> Discounts { get; set; }
		public List<PaymentItem> Payments { get; set; }

		public override string ToString()
		{
			// Shows the POS id alone, e.g. id 42 gives "Order(42)", so log lines never carry items
			// or payments.
			return string.Format("Order({0})", this.PosOrderId);
		}
	}

	public class FailureItem
	{
		public string DiscountCode { get; set; }
		public string Description { get; set; }
		public string Reason { get; set; }
	}

	#region GetInfo

	/// <summary>
	/// Get Server Version and Information
	/// </summary>
	[RestMethod("posLoyalty/getInfo", typeof(PosLoyaltyGetInfoResult), HttpMethod.Get)]
	public class PosLoyaltyGetInfoRequest : EMN8Request
	{
	}

	/// <summary>
	/// Response to PosLoyaltyGetInfoRequest. Contains server version and information
	/// </summary>
	public class PosLoyaltyGetInfoResult : EMN8Result
	{
		public string ApiVersion { get; set; }
	}

	#endregion

	#region Apply Offers

	/// <summary>
	/// Apply discounts and offers to order
	/// </summary>
	[RestMethod("posLoyalty/applyOffers", typeof(PosLoyaltyApplyOffersResult))]
	public class PosLoyaltyApplyOffersRequest : EMN8SessionRequest
	{
		public Order Order { get; set; }
	}

	/// <summary>
	/// Response to PosLoyaltyApplyOffersRequest. Contains a copy of the order with all applicable discounts or offers applied.
	/// </summary>
	public class PosLoyaltyApplyOffersResult : EMN8Result
	{
		public Order Order { get; set; }
		/// <summary>
		/// Offers the server could not apply, each with its code and reason, alongside the returned
		/// order.
		/// </summary>
		public List<FailureItem> Failures { get; set; }
	}

	#endregion

	#region Apply Offers From POS

	/// <summary>
	/// Apply discounts and offers to order
	/// </summary>
	[RestMethod("posLoyalty/applyOffersFromPOS", typeof(PosLoyaltyApplyOffersFromPOSResult))]
	public class PosLoyaltyApplyOffersFromPOSRequest : EMN8SessionRequest
	{
		/// <summary>
		/// Codes entered at the till, sent together with the order they apply to.
		/// </summary>
		public List<DiscountCodeItem> DiscountItems { get; set; }
		public Order Order { get; set; }

	}

	/// <summary>
	/// Response to PosLoyaltyApplyOffersFromPOSRequest. Contains a copy of the order with all applicable discounts or offers applied.
	/// </summary>
	public class PosLoyaltyApplyOffersFromPOSResult : EMN8Result
	{
		public Order Order { get; set; }
		public List<FailureItem> Failures { get; set; }
	}

	#endregion

	#region Submit order

	/// <summary>
	/// Submit order
	/// </summary>
	[RestMethod("posLoyalty/submitOrder", typeof(PosLoyaltySubmitOrderResult))]
	public class PosLoyaltySubmitOrderRequest : EMN8SessionRequest
	{
		public Order Order { get; set; }
	}

	#endregion
}
