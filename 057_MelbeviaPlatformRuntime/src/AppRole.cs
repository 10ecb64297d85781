using System.Configuration;
using System.Collections;

namespace Melbevia.Platform.Runtime
{
	/// <summary>
	/// This class allows you to know if this process is running at or above the SQM Store.
	/// IsAboveStore keys that are in the appSettings section of your config file.
	///   IsAboveStore = "True"     Any ASP.NET process like the ASP.NET Web and Web Services.  Anything that is running out on IIS
	///   IsAboveStore = "False"    Web Client, Windows Service...
	/// </summary>
	public class AppRole
	{
		static private bool s_IsAboveStore = false;
		static private bool s_GotCachedSettings = false;
		
		static private Hashtable s_TestValues;

		private AppRole()
		{
			//Not callable
		}
		
		static public bool IsAboveStore
		{
			get
			{
				// Reads the setting only once; later changes to the config file or test values are
				// not seen until a RESET.
				SetupCachedValues();
				return s_IsAboveStore;
			}
		}

		static private void SetupCachedValues()
		{
			if (s_GotCachedSettings == false)
			{
				// Marked as cached before reading, so a missing key leaves the answer false for
				// good.
				s_GotCachedSettings = true;

				string ia;
				if (s_TestValues != null)
				{
					ia = (string)s_TestValues["IsAboveStore"];
				}
				else
				{
					ia = ConfigurationSettings.AppSettings["IsAboveStore"];
				}
				
				if (ia != null)
				{
					// Case-sensitive: only the exact text "True" counts, so "true" gives false.
					s_IsAboveStore = (ia == "True");
				}
			}			
		}

		/// <summary>
		/// Once any test value is set, all settings come from it and the config file is ignored.
		/// "RESET" clears test values and the cache.
		/// </summary>
		static public void TestSetting(string settingName, string newValue)
		{
			if (settingName == "RESET")
			{
				s_TestValues = null;
				s_GotCachedSettings = false;
				s_IsAboveStore = false;
			}
			else
			{
				if (s_TestValues == null)
				{
					s_TestValues = new Hashtable();
				}
				s_TestValues[settingName] = newValue;
			}
		}
	}
}
