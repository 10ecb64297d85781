/*
 * Holds two shared integer constants, -1 and 100, as compile-time consts.
 */
namespace GuestManagerCommon
{
    public class Constants
    {
        public const int UNINITIALIZED = -1;
        
        public const int GUEST_SEARCH_MAXIMUM_RECORD_RETURN = 100;               

    }
}
