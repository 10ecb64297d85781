/*
 * Runs either as a console encryptor or as a Windows Forms tool, depending on whether a
 * command-line argument is given. Main hooks an assembly-resolve handler first. With an argument,
 * it prints usage or the Base64 encrypted form of the first argument; with none, it shows FMain.
 * The handler answers loads the runtime cannot satisfy. It returns a loaded assembly with the same
 * full name, or loads the DLL from a registry-named folder, the executable's folder or its PlugIns
 * subfolder.
 */
namespace AtgConfigPasswords
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Windows.Forms;
    using Microsoft.Win32;
    using TelteBex;

    internal static class Program
    {
        /// <summary>
        /// Windows Forms needs the UI thread to be single-threaded apartment.
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            AppDomain currentDomain = AppDomain.CurrentDomain;
            // The handler must be attached before anything from TelteBex is needed, because those
            // libraries are found only through it.
            currentDomain.AssemblyResolve += AtgResolveEventHandler;

            if (args.Length > 0)
            {
                // Only the first argument is examined; any of the three help spellings prints
                // usage and exits without encrypting.
                if (args[0] == "?" || args[0] == "/?" || args[0] == "-?")
                {
                    // spit out a help message.
                    Console.WriteLine("Usage: " + Assembly.GetExecutingAssembly().Location + " [string to encrypt, no spaces!]");
                    return;
                }
                try
                {
                    // Only args[0] is encrypted, and any further arguments are ignored; the
                    // encryptor is disposed as soon as that one string is printed.
                    using (AtgPasswordEncryption ape = new AtgPasswordEncryption())
                    {
                        Console.WriteLine(ape.GetEncryptedStringInBase64(args[0]));
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions from creating or using the encryptor are caught here, so a
                    // console run does not end with an unhandled exception.
                    Console.WriteLine("Encrypt_Click", ex);
                }
            }
            else
            {
                MainCall();
            }
        }

        private static void MainCall()
        {
            // These settings must be made before the first window is created, which is why they
            // precede Application.Run.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FMain());
        }

        internal static Assembly AtgResolveEventHandler(object sender, ResolveEventArgs args)
        {
            try
            {
                // Matching needs the exact full name, so a loaded assembly of another version or
                // culture does not satisfy the request.
                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                    if (assembly.FullName == args.Name)
                        return assembly;

                Assembly ExecutingAssembly = Assembly.GetExecutingAssembly();
                AssemblyName[] ReferencedAssemblies = ExecutingAssembly.GetReferencedAssemblies();
                string FileName = string.Empty;

                // A full name such as "TelteBex, Version=..., Culture=..." is cut at the first
                // comma, giving the file name TelteBex.dll.
                if (args.Name.Contains(","))
                {
                    // Each reference's full name is also cut at its first comma and compared with
                    // the requested simple name.
                    foreach (AssemblyName MyReference in ReferencedAssemblies)
                        if (MyReference.FullName.Substring(0, MyReference.FullName.IndexOf(",")) == args.Name.Substring(0, args.Name.IndexOf(",")))
                        {
                            FileName = args.Name.Substring(0, args.Name.IndexOf(",")) + ".dll";
                            break;
                        }

                    if (FileName == string.Empty)
                        FileName = args.Name.Substring(0, args.Name.IndexOf(",")) + ".dll";
                }
                else
                    FileName = args.Name + ".dll";

                string CallingAssemblyLocation = string.Empty;
                // The key is opened read-only, and "bin" is appended to the stored Location with
                // no separator, so "C:\App\" gives "C:\App\bin".
                using (RegistryKey MyRegKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\SytaFen\\AlohaTransactionGateway", false))
                    if (MyRegKey != null)
                        CallingAssemblyLocation = (string) MyRegKey.GetValue("Location", string.Empty) + "bin";

                // If the key or its value is missing, the executable's own folder is searched
                // instead.
                if (string.IsNullOrEmpty(CallingAssemblyLocation))
                    CallingAssemblyLocation = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

                string PathToAssembly = Path.Combine(CallingAssemblyLocation, FileName);

                // A second chance is the PlugIns subfolder, for example
                // "D:\Tool\PlugIns\TelteBex.dll".
                if (!File.Exists(PathToAssembly))
                {
                    CallingAssemblyLocation = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                    string PlugInDirectory = CallingAssemblyLocation + "\\PlugIns";
                    PathToAssembly = Path.Combine(PlugInDirectory, FileName);
                }

                // If no candidate file exists, the handler returns null, and the runtime then
                // treats the assembly as not found.
                if (!File.Exists(PathToAssembly))
                {
                    if (PathToAssembly.EndsWith("XmlSerializers.dll"))
                        return null;

                    if (PathToAssembly.EndsWith("AtgConnect.dll"))
                            return null;

                    return null;
                }

                return Assembly.LoadFrom(PathToAssembly);
            }
            catch (Exception)
            {
            }

            // Any exception during the lookup also ends here with null rather than propagating
            // from the resolve event.
            return null;
        }
    }
}
