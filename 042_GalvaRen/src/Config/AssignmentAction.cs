namespace GalvaRen.Config
{
    /// <summary>
    /// Enum used to distinguish the various scheme actions available.
    /// </summary>
    public enum EActionType
    {
        CheckReduction,
        Coupon,
    }

    /// <summary>
    /// Maps a card number range to one check discount or coupon promotion. ItemId is optional and
    /// may be left null.
    /// </summary>
    public class AssignmentAction 
    {
        /// <summary>
        /// Range bounds are kept as strings, so card numbers beyond integer range keep their
        /// leading zeros.
        /// </summary>
        public string CardNumberFrom { get; set; }
        public string CardNumberTo { get; set; }
        public EActionType Type { get; set; }
        public int PromoId { get; set; }
        public int? ItemId { get; set; }
    }
}
