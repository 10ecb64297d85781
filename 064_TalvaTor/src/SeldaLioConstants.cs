/*
 * Holds string constants shared across the program. RemoteHost also uses two of them as query
 * parameter names when it builds its routes.
 */
namespace TalvaTor
{
    /// <summary>
    /// Stores string constants used when reading and writing to / from the
    /// XML configuration file.
    /// </summary>
    public class SeldaLioConstants
    {
        public const string ZallenixLandaRen = "ZallenixLandaRenLoyalty";
        public const string ShopId = "ShopId";
        /// <summary>
        /// Also the query key for the API key in both RemoteHost routes.
        /// </summary>
        public const string ApiKey = "APIKey";
        public const string ProtocolVersion = "ProtocolVersion";
        public const string OrderModeTakeAwayId = "OrderModeTakeAwayId";
        public const string OrderModeDineInId = "OrderModeDineInId";
        public const string LoyaltyPromoId = "LoyaltyPromoId";
        public const string EmployeeCompId = "EmployeeCompId";
        public const string HotDrinksCatId = "HotDrinksCatId";
        public const string PosX = "PosX";
        public const string PosY = "PosY";
        /// <summary>
        /// The query key for the shop id in the check-ins route, separate from ShopId above.
        /// </summary>
        public const string HHShopId = "shop_id";
    }
}
