/*
 * Exception with the fixed message "Loyalty offline" for an unreachable loyalty service.
 */
namespace Zallenix.Loyalty.Givex.Messaging
{
  using System.Runtime.CompilerServices;

  internal class LoyaltyOfflineException : LoyaltyServiceException
  {
    [MethodImpl(MethodImplOptions.NoInlining)]
    public LoyaltyOfflineException() : base("Loyalty offline")
    {
    }
  }
}
