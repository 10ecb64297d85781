/*
 * Runs a list of state verifiers one after another on the same state, and is itself a verifier, so
 * one chain can sit inside another. Each Verify call creates a walker over a snapshot of the list.
 * The walker gives each verifier its own completion callback and moves on only on Approved. It
 * hands the caller's callback the first result that is not Approved, or Approved once the last
 * verifier has passed.
 */
namespace VerificationChain
{
    using VerificationCallbacks;
    using LoyaltyResults;
    using StateVerification;
    using System;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// List of verifiers, to run in order.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    internal class VerifierChain<TState> : IEnumerable<IStateVerifier<TState>>, IEnumerable, IStateVerifier<TState>
    {
        private List<IStateVerifier<TState>> verifiers;

        public VerifierChain()
        {
            this.verifiers = new List<IStateVerifier<TState>>();
        }

        public void AddVerifier(IStateVerifier<TState> verifier)
        {
            this.verifiers.Add(verifier);
        }

        public void Verify(TState state, StateCallback<TState> callback)
        {
            // A new walker is made for every call, so calls that overlap each keep their own
            // position in the list.
            new ChainWalker(this.verifiers, callback).Start(state);
        }

        public IEnumerator<IStateVerifier<TState>> GetEnumerator()
        {
            return this.verifiers.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable) this.verifiers).GetEnumerator();
        }

        private class ChainWalker
        {
            private IEnumerator<IStateVerifier<TState>> enumerator;
            private StateCallback<TState> callback;

            public ChainWalker(List<IStateVerifier<TState>> list, StateCallback<TState> callback)
            {
                this.enumerator = null;
                this.callback = null;
                if (list != null)
                {
                    // Copying into an array means a verifier added after Verify starts neither
                    // joins this walk nor breaks its enumerator, which changing a List during
                    // enumeration would do.
                    IStateVerifier<TState>[] snapshot = new IStateVerifier<TState>[list.Count];
                    list.CopyTo(snapshot);
                    this.enumerator = ((IEnumerable<IStateVerifier<TState>>) snapshot).GetEnumerator();
                    this.callback = callback;
                }
            }

            /// <summary>
            /// Any result but Approved ends the walk. For example, with three verifiers, a
            /// NotNeeded from the second means the third never runs and the caller receives
            /// NotNeeded.
            /// </summary>
            private void OnVerifierDone(VerificationResult result, TState state)
            {
                if (result == VerificationResult.Approved)
                {
                    this.Next(state);
                }
                else
                {
                    this.Finish(result, state);
                }
            }

            private void Next(TState state)
            {
                // The walk advances from inside each verifier's callback, so a verifier that calls
                // back at once continues the chain on the same call stack, while one that calls
                // back later resumes it then.
                if (this.enumerator.MoveNext())
                {
                    this.enumerator.Current.Verify(state, new StateCallback<TState>(this.OnVerifierDone));
                }
                else
                {
                    // An empty list reaches this branch on the first step and finishes as
                    // Approved.
                    this.Finish(VerificationResult.Approved, state);
                }
            }

            private void Finish(VerificationResult result, TState state)
            {
                if (this.callback != null)
                {
                    this.callback(result, state);
                }
            }

            public void Start(TState state)
            {
                if (this.enumerator == null)
                {
                    this.Finish(VerificationResult.NotNeeded, state);
                }
                this.Next(state);
            }
        }
    }
}
