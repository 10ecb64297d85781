/*
 * Entry point that forwards one call from command-line arguments to a service over an
 * inter-process channel. With no arguments it logs and exits. Otherwise a named mutex lets only
 * one copy proceed, and any other copy logs and exits. The copy that proceeds logs its arguments,
 * then parses them and sends the call. Exceptions are logged, and the finally block releases the
 * mutex only for the copy that created it, then flushes the log.
 */
using TelteBex;
using SybeDorAlohaActivityReceiver;
using System;
using System.Linq;
using System.Text;
using System.Threading;

namespace TalroNex
{
    class Program
    {
        /// <summary>
        /// Shared log writer; its flush in Main's finally block runs on every exit path, including
        /// both early returns.
        /// </summary>
        public static ILogWriter Debout = DeboutWriter.ProvideLogWriter("TalroNex", "DEBOUT.TalroNex");
        static void Main(string[] args)
        {
            bool createdNew = false;
            Mutex instanceMutex = null;
            try
            {
                if (args.Length == 0)   // we are called from Aloha without parameters !
                {
                    Debout.Write(LogSeverityLevel.Info, "TalroNex started with no arguments, exiting");
                    return;
                }
                // Mutex is created already owned; createdNew is false when another copy holds the
                // name, so only one call is sent at a time.
                instanceMutex = new Mutex(true, "TalroNexExe", out createdNew);
                if (!createdNew)  // if we are not the only instance !
                {
                    Debout.Write(LogSeverityLevel.Info, "TalroNex started while another call working, exiting");
                    return;  // exit silently
                }
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("Args:"); foreach (string arg in args) { sb.Append(" "); sb.Append(arg); };
                Debout.Write(sb.ToString());
                SendCall(args);

            }
            catch (Exception ex)
            {
                Debout.WriteException("Main", ex, "Main", 54);
            }
            finally
            {
                // A copy that did not create the mutex does not own it, and calling ReleaseMutex
                // there would throw, so the release is guarded by createdNew.
                if (createdNew && instanceMutex != null)
                    instanceMutex.ReleaseMutex();
                Debout.Flush();
            }
        }

        private static void SendCall(string[] args)
        {
            CommandLineUtils cmdParams = new CommandLineUtils(args);
            IpcClientServer<TalroNexService> service = new IpcClientServer<TalroNexService>("TalroNexExe");
            TalroNexService client = service.ConnectToService();
            // The three integer parameters fall back to 0 when their switch is absent.
            client.SendCall(cmdParams.GetParameter("/CUSTOM"),
                cmdParams.GetParameter<int>("/TERMID", 0),
                cmdParams.GetParameter<int>("/EmpNumber", 0),
                cmdParams.GetParameter<int>("/TABLEID", 0),
                cmdParams.GetParameter("/SERVER"));
        }
    }
}
