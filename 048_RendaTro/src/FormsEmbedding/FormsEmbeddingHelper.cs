/*
 * Internal helper with an empty Initialize method that is marked NoInlining, plus a static flag
 * that starts false.
 */
using System.Resources;
using System.Runtime.CompilerServices;

namespace FormsEmbedding
{
    internal class FormsEmbeddingHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void Initialize()
        {
        }

        static bool initialized = false;
    }
}
