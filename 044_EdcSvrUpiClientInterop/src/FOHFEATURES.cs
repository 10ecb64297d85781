/*
 * Declares two named feature values; with no explicit numbers they are 0 and 1.
 */
namespace EdcSvr.UpiClient.Interop
{
    public enum FOHFEATURES
    {
        SupportsPartialAuthorization,
        P2PESupport
    }
}
