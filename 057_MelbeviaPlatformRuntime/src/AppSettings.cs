using System;
using System.Configuration;

namespace Melbevia.Platform.Runtime
{
	/// <summary>
	/// Static Setting Manager:
	/// This class is to be used to get and set settings,
	/// it saves the setting into memory.
	/// </summary>
	public class AppSettings
	{
		//
		// Class constructor.
		//
		public AppSettings()
		{
		}

		//
		// The indexers to get back the runtime settings, and set them.
		//
		public string this[string index]
		{
			// Stored values win over the config file. A found config value is copied into the
			// store, so later config reads are skipped.
			get
			{
				object objAppContext = AppContext.GetContext().GetObject(index, typeof(string));
				if (objAppContext is string)
					return objAppContext as string;

				string setting = ConfigurationSettings.AppSettings[index];	
				// Missing and empty settings both give an empty string and are not cached, so they
				// are read again each time.
				if (setting == null || setting.Length == 0)
				{
					return string.Empty;
				}
				else
				{
					AppContext.GetContext().SetObject(index,setting);
					return setting;
				}		
			}
			set
			{
				AppContext.GetContext().SetObject(index, value); 
			}
		}

		//
		// Remove an entry from the AppSettings key value collection.
		//
		public void ClearEntry(string index)
		{
			// Checked by type first so that a key holding another type throws here rather than
			// being silently skipped.
			object objAppContext = AppContext.GetContext().GetObject(index, typeof(string));
			if (objAppContext != null)
				AppContext.GetContext().RemoveObject(index, typeof(string));
		}


	}
}
