/*
 * Collects the names of the plugin's settings as string constants, so every lookup uses the same
 * spelling. Only the names live here; values and defaults are read elsewhere. Being const, each
 * name is compiled into every assembly that uses it, so renaming a key means rebuilding those
 * assemblies.
 */
namespace Zallenix.Loyalty.TelteTor
{
	public static class SettingsKey
	{
		public const string UseOPOS = "UseOPOS";
		public const string WebServiceUrl = "WebServiceUrl";
		public const string RemoveItemTimeout = "RemoveItemTimeout";
		public const string CloseCheckTimeout = "CloseCheckTimeout";
		public const string StoreAndForward = "StoreAndForward";
		public const string StoreDirectory = "StoreDirectory";
		public const string SleepPeriod = "SleepPeriod";
		public const string AddItemMinorId = "AddItemMinorId";
		public const string AmobWebServer = "AmobWebServer";
		public const string WebServerEnabled = "WebServerEnabled";
		public const string AmobDisableCancel = "AmobDisableCancel";
		public const string PluginProcessingTimeout = "PluginProcessingTimeout";
		public const string AmobResponseTimeout = "AmobResponseTimeout";
		public const string UserInputTimeout = "UserInputTimeout";
	}
}
