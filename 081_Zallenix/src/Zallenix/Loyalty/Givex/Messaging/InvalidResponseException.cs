/*
 * Exception for a Givex response that could not be treated as a valid reply.
 */
namespace Zallenix.Loyalty.Givex.Messaging
{
  using System.Runtime.CompilerServices;

  internal class InvalidResponseException : LoyaltyServiceException
  {
    [MethodImpl(MethodImplOptions.NoInlining)]
    public InvalidResponseException(string message) : base(message)
    {
    }
  }
}
