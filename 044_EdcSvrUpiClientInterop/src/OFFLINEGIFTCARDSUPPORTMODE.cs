/*
 * Three modes with implicit values 0, 1 and 2, so reordering them changes their numbers.
 */
namespace EdcSvr.UpiClient.Interop
{
    public enum OFFLINEGIFTCARDSUPPORTMODE
    {
        NoOfflineGiftCard,
        OfflineWithAutoRetry,
        OfflineWithoutRetry
    }
}
