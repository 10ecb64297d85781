/*
 * Reads the whole file into ConfigString during construction, so subclasses get the text before
 * Configure runs.
 */
using System;
using System.IO;

namespace Melbevia.Platform.Configuration
{
	/// <summary>
	/// Summary description for FileConfigurator.
	/// </summary>
	public abstract class FileConfigurator : Configurator
	{
		protected string ConfigString;

		public FileConfigurator (string fullFilePath)
		{
			ConfigString = ReadConfigFile(fullFilePath);
		}

		private string ReadConfigFile (string fullFilePath) 
		{
			string config = string.Empty;
			try {
				using (StreamReader sr = new StreamReader(fullFilePath)) {
					config = sr.ReadToEnd();
					sr.Close();
				}
			} catch (Exception e) {
				// Any read failure, such as a missing file or no access, is rethrown as
				// InvalidOperationException with the path in the message.
				throw new InvalidOperationException (string.Format("FileConfigurator.ReadConfigFile: Exception during reading of config file {0}", fullFilePath), e);
			}
			return config;
		}
	}
}
