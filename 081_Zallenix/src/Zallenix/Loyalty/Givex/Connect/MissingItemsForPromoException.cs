namespace Zallenix.Loyalty.Givex.Connect
{
    using System;
    using System.Xml.Serialization;
    using AtgConnect;
    using ZallenixResult = AtgConnect.AtgResult;

    /// <summary>
    /// Thrown to indicate the category is not on the check.
    /// </summary>
    internal class MissingItemsForPromoException : AtgConnectException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MissingItemsForPromoException"/> class.
        /// </summary>
        /// <param name="result">ZallenixResult object</param>
        /// <param name="promoType">Promo Type</param>
        /// <param name="count">Required Count</param>
        /// <param name="categoryName">Required category name</param>
        public MissingItemsForPromoException(ZallenixResult result, int promoType, int count, string categoryName)
            : base(result, "Item not located on the check, please enter item and try again")
        {
            // Stored as given; the constructor does not check that the count is positive.
            this.RequiredCount = count;
            // A null category becomes the text "NULL" so the property never returns null.
            this.RequiredCategory = categoryName ?? "NULL";
            // The user-facing message is fixed in the base call and names neither the promo type
            // nor the category.
            this.PromoType = promoType;
        }

        public MissingItemsForPromoException(int promoType, int count, string categoryName)
            : this(null, promoType, count, categoryName)
        {
        }

        /// <summary>
        /// Gets the Promo Type
        /// </summary>
        public int PromoType { get; private set; }

        /// <summary>
        /// Gets  the Required Count
        /// </summary>
        public int RequiredCount { get; private set; }

        /// <summary>
        /// Gets the Required category name
        /// </summary>
        public string RequiredCategory { get; private set; }
    }
}
