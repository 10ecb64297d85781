/*
 * Provides one shared log writer, created once on first use of Debout.
 */
namespace TelvaFen
{
	using TelteBex;

	class Debout
	{
        public static ILogWriter Log { get; private set; }

        static Debout()
		{
			Log = DeboutWriter.ProvideLogWriter("AtgSmartFuelClient", "DEBOUT.AtgSmartFuelClient");
		}
	}
}
