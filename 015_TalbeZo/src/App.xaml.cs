/*
 * Installs two AppDomain-wide handlers when the application object is built: unresolved assembly
 * loads are probed for on disk, and unhandled exceptions are shown in a message box with their
 * stack trace.
 */
using System;
using System.Windows;

using System.Reflection;
using System.IO;
using System.Linq;

using Microsoft.Win32;

using AtgUX;

namespace TalbeZo
{
	public partial class App : Application
	{
		public App()
			: base()
		{
			AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(AtgResolveEventHandler);
			AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
		}

		private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			// ExceptionObject is typed object, so a thrown value that is not an Exception gets a
			// generic message instead.
			Exception ex = e.ExceptionObject as Exception;
			if (ex == null)
			{
				MessageBox.Show("Unable to parse Unhandled Execption");
				return;
			}
			MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace);
		}

		#region AtgResolveEventHandler
		internal static Assembly AtgResolveEventHandler(object sender, ResolveEventArgs args)
		{
			try
			{
				// must have the full name or we get the wrong assembly loaded.
				foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
				{
					if (asm.FullName == args.Name)
					{
						return asm;
					}
				}

				var curAssembly = Assembly.GetExecutingAssembly();
				var referencedAssmblies = curAssembly.GetReferencedAssemblies();

				string assemlyName = string.Empty;
				if (args.Name.Contains(","))
				{
					foreach (var name in referencedAssmblies)
					{
						if (name.FullName.Substring(0, name.FullName.IndexOf(",")) == args.Name.Substring(0, args.Name.IndexOf(",")))
						{
							assemlyName = args.Name.Substring(0, args.Name.IndexOf(",")) + ".dll";
							break;
						}
					}
					if (assemlyName == string.Empty)
						assemlyName = args.Name.Substring(0, args.Name.IndexOf(",")) + ".dll";
				}
				else
				{
					assemlyName = args.Name + ".dll";
				}

				string path = string.Empty;
				// A registry Location value plus "bin" is probed first; a missing key or an empty
				// value falls back to the executable's directory.
				using (var key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\SytaFen\\AlohaTransactionGateway"))
				{
					if (key != null)
						path = (string)key.GetValue("Location", string.Empty) + "bin";
				}

				if (string.IsNullOrEmpty(path))
				{
					path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
				}

				string fullPath = Path.Combine(path, assemlyName);

				// A file not found there is next sought in PlugIns beside the executable;
				// returning null lets the runtime report the load failure.
				if (!File.Exists(fullPath))
				{
					path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
					var pluginsDir = path + "\\PlugIns";
					fullPath = Path.Combine(pluginsDir, assemlyName);
				}

				if (!File.Exists(fullPath))
				{
					return null;
				}

				return Assembly.LoadFrom(fullPath);
			}
			catch (Exception exp)
			{
				// Probing or load errors are shown to the user and treated as unresolved.
				MessageBox.Show(exp.Message + "\r\n" + exp.StackTrace);	
				return null;
			}
		}
		#endregion AtgResolveEventHandler
	}
}
