/*
 * Common base for the loyalty exceptions here, so callers can catch all of them with one handler.
 */
namespace Zallenix.Loyalty.Givex.Messaging
{
  using System;
  using System.Runtime.CompilerServices;

  internal class LoyaltyServiceException : Exception
  {
    [MethodImpl(MethodImplOptions.NoInlining)]
    public LoyaltyServiceException()
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public LoyaltyServiceException(string message) : base(message)
    {
    }
  }
}
