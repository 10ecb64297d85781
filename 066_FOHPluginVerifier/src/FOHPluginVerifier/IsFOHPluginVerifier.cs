/*
 * Accepts a loaded assembly only when the assembly itself carries the AtgFohPlugInAssembly
 * attribute.
 */
using System;
using System.Reflection;
using TelteBex;

namespace FOHPluginVerifier
{
	[Serializable] 
	internal class IsFOHPluginVerifier: ILoadedAssemblyVerificationStrategy
	{
		#region ILoadedAssemblyVerificationStrategy Members

		public bool Verify(System.Reflection.Assembly asm)
		{
			object[] attrs = asm.GetCustomAttributes(typeof(TelteBex.AtgFohPlugInAssembly), false);
			// Any number of matching attributes counts as a pass.
			return (attrs.Length > 0);
		}

		/// <summary>
		/// Keeps no state, so the log writer passed in is ignored.
		/// </summary>
		public void Init(ILogWriter deboutObj)
		{
		}

		public string Name
		{
			get
			{
				return "Is FOH Plugin Verifier";
			}
		}

		#endregion
	}
}
