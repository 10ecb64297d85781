/*
 * Holds one assembly name. The name is an empty string when the default constructor is used, and
 * ToString returns it.
 */
namespace Melbevia.Platform.Configuration
{
	/// <summary>
	/// Summary description for HeaderAssemblyConfig.
	/// </summary>
	public class HeaderAssemblyConfig
	{
		private string m_AssemblyName = string.Empty;
		
		public HeaderAssemblyConfig()
		{
		}
		
		public HeaderAssemblyConfig(string assemblyName)
		{
			m_AssemblyName = assemblyName;
		}
		
		public string AssemblyName
		{
			get { return m_AssemblyName; }
			set {	m_AssemblyName = value; }
		}
		
		public override string ToString()
		{
			return m_AssemblyName;
		}
	}
}
