/*
 * Outcome codes: success, declined, or one of two queued states.
 */
namespace VelroTec
{
    public enum SmartFuelTxnResult
    {
        Success = 1,
        Declined = 2,
        QueuedFoh = 3,
        QueuedBoh = 4,
    }
}
