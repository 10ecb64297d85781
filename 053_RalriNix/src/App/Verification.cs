using App.Callbacks;
using App.Verification;

namespace App.Verification
{
    /// <summary>How a verification ended: approved, refused, or closed without an answer.</summary>
    internal enum VerificationOutcome
    {
        Success,
        Failed,
        Aborted
    }
}

namespace App.Verification
{
    /// <summary>A check on a state; the outcome and the updated state reach the caller through the callback.</summary>
    internal interface IVerifier<TState>
    {
        void Verify(TState state, ResultCallback<TState> callback);
    }
}

namespace App.Callbacks
{
    internal delegate void ResultCallback<TState>(VerificationOutcome result, TState state);
}
