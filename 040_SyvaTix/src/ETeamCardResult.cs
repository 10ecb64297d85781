/*
 * Three-way outcome returned by both card check and transaction posting.
 */
namespace SyvaTix
{
    public enum ETeamCardResult
    {
        Success,
        Offline,
        Fail
    }
}
