namespace LoyaltyResults
{
    /// <summary>
    /// How a loyalty verification step ended. The verifiers and their callers spell the same
    /// outcome in several ways; those spellings share one value.
    /// </summary>
    internal enum VerificationResult
    {
        Approved,
        Failure,
        Aborted,
        NotNeeded,
        DataProcessedAndSent,
        InvalidCard,
        Success = Approved,
        SUCCEEDED = Approved,
        VerificationSucceeded = Approved,
        Verified = Approved,
        VerificationFailed = Failure
    }
}

namespace VerificationCallbacks
{
    using LoyaltyResults;

    /// <summary>Receives the result of a verification and the state it ended with.</summary>
    internal delegate void StateCallback<TState>(VerificationResult result, TState state);
}

namespace StateVerification
{
    using VerificationCallbacks;

    /// <summary>A check on a state; the result reaches the caller through the callback, maybe later.</summary>
    internal interface IStateVerifier<TState>
    {
        void Verify(TState state, StateCallback<TState> callback);
    }
}
