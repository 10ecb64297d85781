/*
 * An empty, non-inlined method: each call stays a real call doing nothing.
 */
using System.Runtime.CompilerServices;

namespace NoOpStubs
{
    internal class StubHolder
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DoNothing()
        {
        }
    }
}
