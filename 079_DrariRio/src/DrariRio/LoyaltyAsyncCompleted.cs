/*
 * A callback that receives an OperationResult wrapping an operation's typed result.
 */
namespace DrariRio
{
    public delegate void LoyaltyAsyncCompleted<TResult>(OperationResult<TResult> result);
}
