/*
 * Plain data classes for web-service replies and order lines, which Newtonsoft.Json fills and
 * writes through their public properties. EMN8Result carries a status code and a description.
 * OrderItem describes one order line that can nest child lines and carry a loyalty cost and a
 * discount code, while TaxItem and DiscountItem hold tax and discount entries. OrderItem also
 * keeps two internal values, a linked line key and a pricing detail, that stay out of the JSON.
 */
namespace Zallenix.Loyalty.JALLAREL.WebService {
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    public class EMN8Result {
        private int statusCode;
        private string resultDescription;

        public int StatusCode {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => this.statusCode;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => this.statusCode = value;
        }

        public string ResultDescription {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => this.resultDescription;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => this.resultDescription = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString() {
            // A null or empty description prints as null, so StatusCode 0 with "" gives
            // EMN8Result(0, null).
            return $"EMN8Result({this.StatusCode}, {(string.IsNullOrEmpty(this.ResultDescription) ? "null" : this.ResultDescription)})";
        }
    }

    public class OrderItem {
        private string id;
        private string description;
        private string type;
        /// <summary>
        /// Stays 0 when the JSON has no quantity value.
        /// </summary>
        private int quantity;
        private List<string> categories;
        private string reference;
        /// <summary>
        /// Price is a double here and in TaxItem, while DiscountItem.Price is an int and so holds
        /// only whole numbers.
        /// </summary>
        private double price;
        private string discountCode;
        private int loyaltyCost;
        /// <summary>
        /// Each child line is a full OrderItem, so lines can nest to any depth and every child can
        /// carry children of its own.
        /// </summary>
        private List<OrderItem> childItems;
        /// <summary>
        /// A private field with no property, so the default Newtonsoft.Json contract leaves it out
        /// of the JSON; GetLinkedRecord and SetLinkedRecord are the only way to read and write it.
        /// </summary>
        private LineKeys.LineKey linkedRecord;
        private CacheRegion pricingDetail;

        public string Id {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => this.id;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => this.id = value;
        }

        public string Description {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => this.description;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => this.description = value;
        }

        public string Type {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => this.type;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => this.type = value;
        }

        public int Quantity {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => this.quantity;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => this.quantity = value;
        }

        public List<string> Categories {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => this.categories;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => this.categories = value;
        }

        public string Reference {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => this.reference;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => this.reference = value;
        }

        public double Price {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => this.price;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => this.price = value;
        }

        public string DiscountCode {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => this.discountCode;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => this.discountCode = value;
        }

        public int LoyaltyCost {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => this.loyaltyCost;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => this.loyaltyCost = value;
        }

        public List<OrderItem> ChildItems {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => this.childItems;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => this.childItems = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal LineKeys.LineKey GetLinkedRecord() {
            return this.linkedRecord;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetLinkedRecord(LineKeys.LineKey value) {
            this.linkedRecord = value;
        }

        /// <summary>
        /// Internal and marked JsonIgnore, so it is neither written to nor read from JSON, and a
        /// serialize and deserialize round trip loses it, just as it loses the linked record.
        /// </summary>
        [JsonIgnore]
        internal CacheRegion PricingDetail {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => this.pricingDetail;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => this.pricingDetail = value;
        }
    }

    /// <summary>
    /// A tax entry made of an id and an amount; it holds no reference to any OrderItem.
    /// </summary>
    public class TaxItem {
        private string id;
        private double price;

        public string Id {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => this.id;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => this.id = value;
        }

        public double Price {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => this.price;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => this.price = value;
        }
    }

    /// <summary>
    /// One discount offered to a member; MemberSession returns lists of these taken from the
    /// sign-in result's discount items.
    /// </summary>
    public class DiscountItem {
        private string description;
        private string type;
        private int price;
        private string discountCode;
        private string discountSku;

        public string Description {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => this.description;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => this.description = value;
        }

        public string Type {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => this.type;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => this.type = value;
        }

        public int Price {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => this.price;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => this.price = value;
        }

        public string DiscountCode {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => this.discountCode;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => this.discountCode = value;
        }

        public string DiscountSku {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => this.discountSku;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => this.discountSku = value;
        }
    }
}
