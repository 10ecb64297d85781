/*
 * Answers AppDomain.AssemblyResolve requests by looking for an already loaded assembly with the
 * same simple name, and otherwise loading a .dll of that name from the folder held in s_Path.
 * Requests for satellite resource assemblies get null. A missing file is traced and rethrown.
 */
using System;
using System.IO;
using System.Reflection;
using System.Diagnostics;

namespace Melbevia.Platform.Runtime
{
	/// <summary>
	/// The AssemblyResolver serves the purpose of dynamically loading a missing Assembly when it can not
	/// be found in the common language runtime.
	/// </summary>
	public class AssemblyResolver
	{
		private AssemblyResolver()
		{
		}

		public static void InitializePlatformBasePath()
		{
		}

		private static void	InjectHook()
		{
			AppDomain appDom = AppDomain.CurrentDomain;
			appDom.AssemblyResolve += new ResolveEventHandler(ResolveEventHandler);			
		}

		public static void Initilize(string path)
		{
		}

		private static Assembly ResolveEventHandler(Object sender, ResolveEventArgs args)
		{
			string assemblyName = args.Name;
			if (assemblyName.IndexOf(",") != -1)
			{
				assemblyName = assemblyName.Substring(0, assemblyName.IndexOf(","));
			}
			
			string targetPath = s_Path;
			if (!targetPath.EndsWith(@"\"))
			{
				targetPath += @"\";
			}
			targetPath = targetPath + assemblyName + ".dll";

			// "Foo.resources" maps to "Foo.resources.dll". Returning null leaves the runtime to
			// handle the request as if no handler had answered.
			if (targetPath.IndexOf("resources.dll") != -1)
			{
				Trace.WriteLine("ASSEMBLY_RESOLVER : Skipping resource dll's for now.");
				return null;
			}

			try
			{
				// Matching loaded assemblies by simple name returns any version already in the
				// domain, rather than loading a second copy from disk.
				foreach(Assembly currentAssembly in AppDomain.CurrentDomain.GetAssemblies())
				{
					string currentAssemblyName = currentAssembly.FullName;
					if (currentAssemblyName.IndexOf(",") != -1)
					{
						currentAssemblyName = currentAssemblyName.Substring(0, currentAssemblyName.IndexOf(","));
					}

					if (currentAssemblyName == assemblyName)
					{
						return currentAssembly;
					}
				}
				Assembly theDLLAssembly = Assembly.LoadFrom(targetPath);
				Trace.WriteLine("ASSEMBLY_RESOLVER : ASSEMBLY REDIRECTED : " + targetPath);
				return theDLLAssembly;
			}
			catch (FileNotFoundException fnfe)
			{
				Trace.WriteLine("ASSEMBLY_RESOLVER : ASSEMBLY NOT FOUND " + args.Name);
				Trace.WriteLine("ASSEMBLY_RESOLVER : ASSEMBLY NOT FOUND - " + targetPath);
				throw fnfe;
			}
			catch (Exception e)
			{
				throw e;
			}			
		}

		private static string s_Path = String.Empty;
	}
}
