/*
 * Promotion kinds numbered one to eight in declared order.
 */
namespace Zallenix.Loyalty.TelteTor.Helpers
{
    public enum PromoKind
    {
        PK_BOGO = 1, PK_COMBO, PK_COUPON, PK_NEW_PRICE, PK_REDUX, PK_QCOMBO, PK_PACKAGE, PK_GROUPCOMBO
    }
}
