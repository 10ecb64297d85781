/*
 * Makes the application domain find assemblies the runtime cannot locate by itself, and shows any
 * unhandled exception to the user. The constructor registers both handlers. The resolve handler
 * first returns an already loaded assembly with the same full name. Otherwise it turns the
 * requested name into a DLL file name and probes a registry-configured folder (or the executable's
 * folder), then PlugIns under the executable's folder, then the BIN folders named by two
 * environment variables. Errors inside the resolver and unhandled exceptions both go through
 * ShowException.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using TelteBex;
using Path = System.IO.Path;

namespace ObdaTia
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        public App()
        {
            // Registered in the constructor, so the resolver is in place for every assembly load
            // that happens after the application object exists.
            AppDomain.CurrentDomain.AssemblyResolve += AtgResolveEventHandler;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
        }

        void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject is typed as object and need not derive from Exception, so the
            // as-cast can yield null.
            Exception ex = e.ExceptionObject as Exception;
            if (ex == null)
                MessageBox.Show("Unable to parse Unhandled Execption");
            else
                ShowException(ex);
        }

        private static void ShowException(Exception ex)
        {
            // Walks the InnerException chain from the outermost exception inward, showing the
            // type, message and stack trace of each in its own blocking message box; the loop ends
            // after the innermost one, whose InnerException is null.
            while (true)
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendFormat("Exception Type: {0}", ex.GetType());
                sb.AppendLine();
                sb.Append(ex.Message);
                sb.AppendLine();
                sb.Append(ex.StackTrace);
                MessageBox.Show(sb.ToString());
                if (ex.InnerException == null)
                    return;
                ex = ex.InnerException;
            }
        }

        internal static Assembly AtgResolveEventHandler(object sender, ResolveEventArgs args)
        {
            try
            {
                // Returning an assembly that is already loaded under exactly the same full name
                // keeps the runtime from loading a second copy from disk.
                foreach (var assm in AppDomain.CurrentDomain.GetAssemblies())
                    if (assm.FullName == args.Name)
                        return assm;

                Assembly loadingAssembly = Assembly.GetExecutingAssembly();
                AssemblyName[] refedAssemblies = loadingAssembly.GetReferencedAssemblies();
                //Construct correct filename with extension
                string fn = String.Empty;
                if (args.Name.Contains(","))
                {
                    //is specific version
                    foreach (AssemblyName item in refedAssemblies)
                    {

                        // Compares simple names only, ignoring version, culture and key; the file
                        // name built on a match is the same as the one the fallback below builds.
                        if (item.FullName.Substring(0, item.FullName.IndexOf(",")) == args.Name.Substring(0, args.Name.IndexOf(",")))
                        {
                            fn = args.Name.Substring(0, args.Name.IndexOf(",")) + ".dll";
                            break;
                        }
                    }
                    if (fn == String.Empty)
                    {
                        fn = args.Name.Substring(0, args.Name.IndexOf(",")) + ".dll";
                    }
                    
                }
                else
                {
                    fn = args.Name + ".dll";
                }

                //Get install of Aloha Transaction Host
                string ahoInstallDir = String.Empty;
                using (var regKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\SytaFen\AlohaTransactionGateway"))
                {
                    if (regKey != null)
                        ahoInstallDir = (string)regKey.GetValue("Location", String.Empty) + "bin";
                }
                if (String.IsNullOrEmpty(ahoInstallDir))
                {
                    // Without that registry key or value, probing starts in the folder of the
                    // executing assembly.
                    ahoInstallDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                }
                var assemblyPath = Path.Combine(ahoInstallDir, fn);
                // Each later step replaces assemblyPath only while the file is still missing, so
                // the first folder that holds the file wins.
                if (!File.Exists(assemblyPath))
                {
                    //New Dev Locations
                    ahoInstallDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                    var configLoc = ahoInstallDir + @"\PlugIns";
                    assemblyPath = Path.Combine(configLoc, fn);
                }
                if (!File.Exists(assemblyPath))
                {
                    //try IBERDIR
                    var tmpDir = Environment.GetEnvironmentVariable("IBERDIR");

                    // An unset or empty variable leaves the previous candidate path in place, so
                    // the next existence check fails again for that same path.
                    if (!String.IsNullOrEmpty(tmpDir))
                    {
                        tmpDir = Path.Combine(tmpDir, "BIN");
                        assemblyPath = Path.Combine(tmpDir, fn);
                    }
                }
                if (!File.Exists(assemblyPath))
                {
                    //try LOCALDIR
                    var tmpDir = Environment.GetEnvironmentVariable("LOCALDIR");

                    if (!String.IsNullOrEmpty(tmpDir))
                    {
                        tmpDir = Path.Combine(tmpDir, "BIN");
                        assemblyPath = Path.Combine(tmpDir, fn);
                    }
                }
                if (!File.Exists(assemblyPath))
                {
                    // Returning null tells the runtime this handler could not resolve the name,
                    // and the load then fails as it would without the handler.
                    return null;
                }

                return Assembly.LoadFrom(assemblyPath);
            }
            catch (Exception ex)
            {
                // Any exception here, including one thrown by LoadFrom for a file it cannot load,
                // is shown to the user, and the resolver then returns null.
                ShowException(ex);
            }

            return null;
        }
    }
}
