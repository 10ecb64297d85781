/*
 * Storage object kinds; Check, with value zero, is the only member.
 */
namespace Zallenix.Loyalty.Givex.Connect
{
    public enum StorageObject
    {
        Check = 0,
    }
}
