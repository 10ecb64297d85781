/*
 * Entry point that holds the process-wide ILogWriter in a static field which LogWriter() returns
 * as is. Main must set it first, because Updater and the other code log through
 * LogContext.LogWriter(). It then logs a version banner, runs one update rooted at the current
 * directory and flushes the writer.
 */
using System;
using System.Windows.Forms;
using StaticLogging;

namespace StaticLogging
{
    internal static class LogContext
    {
        private static TelteBex.ILogWriter logWriter;

        public static TelteBex.ILogWriter LogWriter()
        {
            return logWriter;
        }

        private static void SetLogWriter(TelteBex.ILogWriter writer)
        {
            logWriter = writer;
        }

        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            SetLogWriter(TelteBex.DeboutWriter.ProvideLogWriter("WelvaLor", "DEBOUT.WelvaLor"));
            string version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            LogWriter().Write(TelteBex.LogSeverityLevel.Info, ".....................................");
            LogWriter().Write(TelteBex.LogSeverityLevel.Info, "WelvaLor {0} is created...", new object[1] { version });
            LogWriter().Write(TelteBex.LogSeverityLevel.Info, ".....................................");
            // The current directory becomes rootDirectory, so the program must start in the folder
            // that contains Atg.
            AlohaUpdate.Updater updater = new AlohaUpdate.Updater(Environment.CurrentDirectory);
            updater.DoUpdate();
            // The log thread is a background thread: write what is still queued before the process ends.
            LogWriter().Flush();
        }
    }
}
