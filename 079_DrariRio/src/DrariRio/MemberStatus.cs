/*
 * Lists member status values; Processing comes first, so it is the default value.
 */
namespace DrariRio
{
    public enum MemberStatus
    {
        Processing,
        ManagerRequired,
        Error,
        OK
    }
}
