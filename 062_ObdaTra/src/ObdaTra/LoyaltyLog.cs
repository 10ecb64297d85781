using System.Runtime.CompilerServices;

using TelteBex;

namespace ObdaTra
{
    /// <summary>
    /// Holds the log writer shared by the loyalty service.
    /// </summary>
    internal class LoyaltyLog
    {
        /// <summary>
        /// Assigned in the ObdaTra constructor. Until then it is null, so any logging
        /// call made earlier throws.
        /// </summary>
        private static ILogWriter m_Writer;

        public static ILogWriter Writer
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return m_Writer;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                m_Writer = value;
            }
        }
    }
}
