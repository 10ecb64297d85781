/*
 * Carries the details of a finished sale in the JSON shape the transaction-complete call sends.
 * RemoteHost serializes it with Newtonsoft.Json, and the snake_case names given in the attributes
 * become the keys.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace TalvaTor
{
    public class PosTransactionCompleteRequest
    {
        [JsonProperty(PropertyName = "shop_id")]
        public int ShopId { get; set; }

        [JsonProperty(PropertyName = "customer_id")]
        public String CustomerId { get; set; }
        
        [JsonProperty(PropertyName = "transaction_id")]
        public int TransactionId { get; set; }

        [JsonProperty(PropertyName = "transaction_date")]
        public String TransactionDate { get; set; }

        [JsonProperty(PropertyName = "transaction_total")]
        public decimal TransactionTotal { get; set; }

        [JsonProperty(PropertyName = "number_drinks")]
        public int NumberDrinks { get; set; }

        [JsonProperty(PropertyName = "drinks_redeemed")]
        public int DrinksRedeemed { get; set; }

        /// <summary>
        /// The enum is written as its name rather than its number.
        /// </summary>
        [JsonProperty(PropertyName = "order_mode")]
        [JsonConverter(typeof(StringEnumConverter))]
        public OrderMode OrderMode { get; set; }

        [JsonProperty(PropertyName = "checkIn_id")]
        public int CheckinId { get; set; }

        /// <summary>
        /// This is a public field, not a property, but the attribute still puts it in the JSON.
        /// </summary>
        [JsonProperty(PropertyName = "payment_mode")]
        public String PaymentMode;

        [JsonProperty(PropertyName = "push_format")]
        public String ProtocolVersion { get; set; }

        public PosTransactionCompleteRequest()
        {
            // Every new request starts as "cash" until a caller sets another payment mode.
            PaymentMode = "cash";
        }
    }
}
