/*
 * Lists six transaction action kinds, including a combined accept-and-close value.
 */
namespace IxtaRo.OfflineManagement
{
    public enum LoyaltyActionEnum
    {
        TxAssign,
        TxAccept,
        TxClose,
        TxDelete,
        TxTransfer,
        TxAcceptClose
    }
}
