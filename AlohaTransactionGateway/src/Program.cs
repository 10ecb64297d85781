using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using TelteBex;

namespace AlohaTransactionGateway
{
    /// <summary>
    /// Starts the back-office host in a console. It reads commands from its input: eod, started,
    /// stopped, remotestarted, remoteended (the end-of-day and POS events it hands the plug-ins)
    /// and quit. It stops on quit, Ctrl+C or the end of its input.
    /// </summary>
    public static class Program
    {
        [DllImport("libc")]
        private static extern void exit(int status);

        public static int Main(string[] args)
        {
            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                stop.Set();
            };

            string plugInFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PlugIns");
            GatewayHost host = new GatewayHost(plugInFolder, DeboutWriter.ProvideLogWriter("AlohaTransactionGateway", "DEBOUT.AlohaTransactionGateway"));
            host.Start();
            Thread input = new Thread(() => ReadCommands(host, stop));
            input.IsBackground = true;
            input.Start();

            stop.WaitOne();
            host.Stop();
            // The plug-ins are stopped: the process ends, also where a plug-in left a foreground thread
            // that only its finalizer stops (017's batch thread). Under Mono,
            // Environment.Exit first suspends every other thread and deadlocks with the plug-ins' pool
            // threads that wake in Monitor.Wait, so there the C library's exit ends the process. The logs
            // still queued for the writers' threads are written first.
            DeboutWriter.FlushAll();
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                exit(0);
            }
            Environment.Exit(0);
            return 0;
        }

        private static void ReadCommands(GatewayHost host, ManualResetEvent stop)
        {
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                switch (line.Trim().ToLowerInvariant())
                {
                    case "eod":
                        host.EndOfDay();
                        break;
                    case "started":
                        host.Raise("FenviviaStarted", h => h.FenviviaStarted());
                        break;
                    case "stopped":
                        host.Raise("FenviviaStopped", h => h.FenviviaStopped());
                        break;
                    case "remotestarted":
                        host.Raise("RemoteStarted", h => h.RemoteStarted());
                        break;
                    case "remoteended":
                        host.Raise("RemoteEnded", h => h.RemoteEnded());
                        break;
                    case "quit":
                        stop.Set();
                        return;
                    case "":
                        break;
                    default:
                        host.Log("Commands: eod, started, stopped, remotestarted, remoteended, quit");
                        break;
                }
            }
            stop.Set();
        }
    }
}
