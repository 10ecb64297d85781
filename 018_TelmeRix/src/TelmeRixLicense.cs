using System;
using System.Collections.Generic;
using SybeDorCommon;
using IDisposable = System.IDisposable;

namespace TelmeRix
{
	/// <summary>	License class for TelmeRix. </summary>

	class TelmeRixLicense : SybeDorPlugInLicense
	{
		/// <summary>	Gets information describing the current license, or empty if no license. </summary>
		///
		/// <returns>	The license information. </returns>

		public string GetLicenseInfo()
		{
			// No license information is reported, so this plug-in carries no license text of its
			// own.
			return "";
		}

		/// <summary>	Gets the activation key. </summary>
		///
		/// <value>	The activation key. </value>

		public string ActivationKey
		{
			get { return ""; }
		}

		/// <summary>	Gets a value indicating whether to always always loaded. </summary>
		///
		/// <value>	true if always load, false if not. </value>

		public bool AlwaysLoad
		{
			// Returning true makes the plug-in load whether or not an activation key is present.
			get { return true; }
		}

		/// <summary>	Sets a license reference. </summary>
		///
		/// <param name="licenseObject">	The license object. </param>

		public void SetLicenseReference(SybeDorPlugInLicenseCallback licenseObject)
		{
		}

		/// <summary>	Gets the configuration names. </summary>
		///
		/// <returns>	The configuration names. </returns>

		public IEnumerable<string> GetConfigNames()
		{
			// This name is the only configuration section the plug-in claims.
			yield return "TelmeRix";
		}

		public bool IgnoreConfigSetting { get { return false; } }
	}
}
