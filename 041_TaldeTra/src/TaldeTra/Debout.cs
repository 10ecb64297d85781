namespace TaldeTra {
    using TelteBex;

    /// <summary>
    /// Shorthand class for getting the Debout logger.
    /// </summary>
    internal class Debout {
        /// <summary>
        /// Set once by the static constructor; every class here logs through it.
        /// </summary>
        public static ILogWriter Log { get; private set; }

        static Debout() {
            Log = DeboutWriter.ProvideLogWriter("TaldeTra", "DEBOUT.TaldeTra");
        }
    }
}
