/*
 * Exception that wraps a Givex response and exposes its Result as an error code.
 */
namespace Zallenix.Loyalty.Givex.Messaging
{
  using System.Runtime.CompilerServices;

  internal class LoyaltyResponseException : LoyaltyServiceException
  {
    private GivexResponse m_Response;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public LoyaltyResponseException(GivexResponse response)
    {
      m_Response = response;
    }

    public int ErrorCode
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        // A missing Result maps to -1, so a Result of 5 gives 5 and null gives -1.
        int? result = m_Response.Result;
        if (!result.HasValue)
        {
          return -1;
        }
        return result.GetValueOrDefault();
      }
    }
  }
}
