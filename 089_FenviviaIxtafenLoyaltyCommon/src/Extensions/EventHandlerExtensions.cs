using System;
using System.Runtime.CompilerServices;
using System.Diagnostics;

namespace Fenvivia.Ixtafen.Loyalty.Common.Extensions
{
    /// <summary>
    /// Extension methods for raising events
    /// </summary>
    public static class EventHandlerExtensions
    {

        /// <summary>
        /// Raises the event if there are any subscribers, using the specified sender and arguments
        /// </summary>
        /// <typeparam name="T">The type of the event arguments</typeparam>
        /// <param name="source">The source event</param>
        /// <param name="sender">The sender of the event</param>
        /// <param name="args">The event arguments</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [DebuggerStepThrough]
        public static void Raise<T>(this EventHandler<T> source, object sender, T args) where T : EventArgs
        {
            // Copying the event field into the parameter means a subscriber removed on another
            // thread after the null check cannot cause a null invocation.
            if (source != null)
                source(sender, args);
        }

        /// <summary>
        /// Raises the event if there are any subscribers, using the specified sender and arguments
        /// </summary>
        /// <typeparam name="T">The type of the event arguments</typeparam>
        /// <param name="source">The source event</param>
        /// <param name="sender">The sender of the event</param>
        /// <param name="args">The event arguments</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [DebuggerStepThrough]
        public static void Raise<T>(this EventHandler source, object sender, T args) where T : EventArgs
        {
            if (source != null)
                source(sender, args);
        }
    }
}
