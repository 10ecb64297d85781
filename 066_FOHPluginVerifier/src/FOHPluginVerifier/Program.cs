/*
 * Command-line entry point that turns the parsed arguments into verifiers. It then either builds
 * the plug-in file or verifies the listed files, printing the names that passed to standard
 * output. An assembly-resolve handler is hooked up first, so dependencies are sought among already
 * loaded assemblies, then beside the executable, then in its PlugIns subfolder. Files that cannot
 * be found are reported to the console and, when it can be opened, to the Windows event log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Diagnostics;

namespace FOHPluginVerifier
{
    class Program
    {
        static EventLog _EventLog1 = null;
        static int Main(string[] args)
        {
            AppDomain currentDomain = AppDomain.CurrentDomain;
            // Hooked before the log writer and verifiers are created, so assembly loads they
            // trigger can go through the handler.
            currentDomain.AssemblyResolve += new ResolveEventHandler(AtgResolveEventHandler);

            //Debug Object
            // The controller will pass a flag /CreateFOHFile to allow the plugin's BOH object to 
            // be initialized and load the verification structure
            TelteBex.ILogWriter deboutObj;
            // Only the first argument is checked here, and without regard to case. CommandArgs
            // instead accepts the switch in any position but case-sensitively, so the log writer
            // and the mode are chosen separately.
            if (args.Length > 0 && args[0].ToUpperInvariant().Contains("CREATEFOHFILE") == true)
            {
                deboutObj = TelteBex.DeboutWriter.ProvideLogWriter("FOHPluginVerifier", "DEBOUT.FOHPluginVerifier.BOH");
            }
            else
            {
                deboutObj = TelteBex.DeboutWriter.ProvideLogWriter("FOHPluginVerifier", "DEBOUT.FOHPluginVerifier");
            }
            deboutObj.WriteFunctionStart("Main");

            try
            {
                CommandArgs cmdArgs = CommandArgs.Process(args);
                VerificationManager manager = new VerificationManager(deboutObj);
                foreach (Object verifier in cmdArgs.Verifiers)
                {
                    deboutObj.Write("Using verifier {0}", verifier);
                    manager.AddVerifier(verifier);
                }
                if (cmdArgs.CreateFOHPluginFile)
                {
                    manager.AddVerifier(new IsFOHPluginVerifier());
                    deboutObj.Write("Creating FOH plugin file");
                    manager.CreateFOHPluginFile();
                }
                else
                {
                    deboutObj.Write("Verifying files: {0}", String.Join(", ", cmdArgs.Files.ToArray()));
                    IList<string> verifiedFiles = manager.Verify(cmdArgs.Files);
                    string outputFiles = String.Join(",", verifiedFiles.ToArray());
                    deboutObj.Write("The following files are verified: {0}", outputFiles);
                    // The comma-joined names written to standard output are the result a caller
                    // reads. The exit code comes from WriteFunctionReturning, which is given 0 on
                    // success and 1 after any exception.
                    Console.Write(outputFiles);
                }
                deboutObj.Flush();
                return deboutObj.WriteFunctionReturning("Main", 0);
            }
            catch (Exception exc)
            {
                deboutObj.WriteException("Main", exc, "Main", 61);
            }
            deboutObj.Flush();
            return deboutObj.WriteFunctionReturning("Main", 1);


        }

        /// <summary>
        /// Resolves Assemblies library not found issue for fom plugins.
        /// </summary>
        internal static Assembly AtgResolveEventHandler(object sender, ResolveEventArgs args)
        {
            // An exact full-name match, including version and key, against assemblies already
            // loaded in the domain avoids loading a second copy.
            foreach (Assembly currentassembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (currentassembly.FullName == args.Name)
                {
                    return currentassembly;
                }
            }

            Assembly executingAssembly = Assembly.GetExecutingAssembly();
           
            AssemblyName[] referenedAssemblies = executingAssembly.GetReferencedAssemblies();
            string assemblyname = string.Empty;
            // The file name is the simple name before the first comma plus ".dll", so "TelteBex,
            // Version=..." becomes "TelteBex.dll". A name without a comma is used whole.
            if (args.Name.Contains(","))
            {
                foreach (var referencedassembly in referenedAssemblies)
                {
                    if (referencedassembly.FullName.Substring(0, referencedassembly.FullName.IndexOf(",")) == args.Name.Substring(0, args.Name.IndexOf(",")))
                    {
                        assemblyname = args.Name.Substring(0, args.Name.IndexOf(",")) + ".dll";
                        break;
                    }
                }

                if (assemblyname == string.Empty)
                    assemblyname = args.Name.Substring(0, args.Name.IndexOf(",")) + ".dll";
             }
             else
             {
                   assemblyname = args.Name + ".dll";
             }


             // The executable's directory is tried first and its PlugIns subfolder second. For
             // "Foo.dll" that means the exe folder's Foo.dll, then PlugIns\Foo.dll beneath it.
             string assemblypath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
             string assemblypathname = Path.Combine(assemblypath, assemblyname);

             if (!File.Exists(assemblypathname))
             {
                 assemblypath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                 string DLLPath = assemblypath + @"\PlugIns";
                 assemblypathname = Path.Combine(DLLPath, assemblyname);
             }
 
            if (!File.Exists(assemblypathname))
            {
                // Names ending in either of the two listed suffixes are skipped without a message.
                // Returning null leaves the load failure to the runtime.
                if (!assemblypathname.EndsWith("XmlSerializers.dll") && !assemblypathname.EndsWith("AtgConnect.dll"))
                    WriteToEventlogAndConsole("File does not exist ->" + assemblypathname);
                return null;    
            }

            Assembly objassembly = System.Reflection.Assembly.LoadFrom( assemblypathname );
            
            return objassembly;
        }
           
        private static void WriteToEventlogAndConsole(string str)
        {
            WriteToEventlogAndConsole(str, EventLogEntryType.Information);
        }

        private static void WriteToEventlogAndConsole(string str, EventLogEntryType logType)
        {
            Console.WriteLine(str);
            if (GetEventLog() != null)
                GetEventLog().WriteEntry(str, logType);

        }

        /// <summary>
        /// The event log is created on first use and cached in the static field. If creating the
        /// source or the log throws, the error goes to the console and null is returned. Because
        /// the field is still null, the next call tries again.
        /// </summary>
        private static EventLog GetEventLog()
        {
            try
            {
                if (_EventLog1 == null)
                {
                    if (!EventLog.SourceExists("AlohaTransactionGateway"))
                    {
                        EventLog.CreateEventSource("AlohaTransactionGateway", "Application");
                    }
                    _EventLog1 = new EventLog();
                    _EventLog1.Source = "AlohaTransactionGateway";
                }
                return _EventLog1;
            }
            catch (Exception ex)
            {
                string message = ex.Message;

                Console.WriteLine("AlohaTransactionGateway Main exception ->" + ex.Message);
                Console.WriteLine(ex.StackTrace);
            }
            return null;
        }
    }
}
