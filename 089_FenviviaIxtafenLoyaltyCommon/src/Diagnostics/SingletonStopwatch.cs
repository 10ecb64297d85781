/*
 * Exposes one shared Stopwatch through the static Default property, created once by the static
 * constructor and not started there. Default is a plain Stopwatch, not this subclass.
 */
using System.Diagnostics;

namespace Fenvivia.Ixtafen.Loyalty.Common.Diagnostics
{
    public class SingletonStopwatch : Stopwatch
    {
        #region Static Fields

        private static Stopwatch _default;

        static SingletonStopwatch()
        {
            Default = new Stopwatch();
        }

        public static Stopwatch Default
        {
            get { return _default; }
            private set { _default = value; }
        }

        #endregion

    }
}
