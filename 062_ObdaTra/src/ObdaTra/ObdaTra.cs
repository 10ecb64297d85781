/*
 * Keeps a daily activation table across service restarts by storing it as a dated XML file in the
 * directory of the executing assembly. The constructor must run first, because it assigns the
 * shared log writer that every other method here writes through. WorkerMethod starts the service:
 * it reads today's and yesterday's files and hands both strings to LoyaltySession. Setting
 * ServiceStop to true saves today's table from LoyaltySession to disk and then logs the stop. File
 * errors are logged as errors and are not rethrown.
 */
using System;
using System.IO;

using System.Reflection;
using System.ServiceProcess;
using System.Runtime.CompilerServices;

using TelteBex;



namespace ObdaTra
{
    public partial class ObdaTra : SybeDorServiceProxy.SybeDorServiceProxy
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WorkerMethod()
        {
            OnStart();
        }

        /// <summary>
        /// The STOP control
        /// </summary>
        public bool ServiceStop
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return true;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Only true triggers shutdown; assigning false does nothing.
                if (value)
                    OnStop();
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public ObdaTra()
        {
            // This is assigned before the version banner below, because every Write call goes
            // through this writer.
            LoyaltyLog.Writer = DeboutWriter.ProvideLogWriter("ObdaTra", "DEBOUT.ObdaTra");

            string version = Assembly.GetExecutingAssembly().GetName().Version.ToString();

            LoyaltyLog.Writer.Write(LogSeverityLevel.INFO, ".....................................");
            LoyaltyLog.Writer.Write(LogSeverityLevel.INFO, "ObdaTra {0} is created...", version);
            LoyaltyLog.Writer.Write(LogSeverityLevel.INFO, ".....................................");
        }


        /// <summary>
        /// Get the file path of the Activation file of the specified date
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static string GetXmlActivationFilePath(DateTime date)
        {
            //start with the directory of the executing assembly
            UriBuilder uri = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
            // CodeBase is a URI, so its path is unescaped (for example %20 back to a space) before
            // the directory part is taken.
            string dir = Path.GetDirectoryName(Uri.UnescapeDataString(uri.Path));
            // The date is formatted as a four-digit year, two-digit month and two-digit day. Each
            // calendar day therefore maps to one file named Activation.<yyyyMMdd>.xml.
            return dir + "\\Activation." + date.ToString("yyyyMMdd") + ".xml";
        }

        /// <summary>
        /// Create Actionvation file and write it to disk
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void CreateActivationFile()
        {
            try
            {
                string activationTableXml = LoyaltySession.GetTodaysActivationTableXml();
                // A null or empty table writes nothing, so any file already saved for today is
                // left as it is.
                if (!string.IsNullOrEmpty(activationTableXml))
                {
                    string filePath = GetXmlActivationFilePath(DateTime.Now);
                    // File.CreateText replaces an existing file of the same name, so a second stop
                    // on the same day overwrites the earlier file.
                    StreamWriter writer = File.CreateText(filePath);

                    writer.Write(activationTableXml);

                    writer.Flush();
                    writer.Close();
                }
            }
            catch (Exception e)
            {
                LoyaltyLog.Writer.Write(LogSeverityLevel.ERROR, e.ToString());
            }
        }

        /// <summary>
        /// Reads the activation file for a given date
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        string ReadActivationFile(DateTime date)
        {
            try
            {
                string filePath = GetXmlActivationFilePath(date);
                // A missing file falls through to the null return without logging anything.
                if (File.Exists(filePath))
                {
                    StreamReader reader = File.OpenText(filePath);
                    string activationTableXml = reader.ReadToEnd();
                    reader.Close();
                    return activationTableXml;
                }
            }
            catch (Exception x)
            {
                LoyaltyLog.Writer.Write(LogSeverityLevel.ERROR, x.ToString());
            }
            // Null means either that no file exists for that date or that reading it threw.
            return null;
        }


        /// <summary>
        /// Load the activation table
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void LoadActivationTable()
        {
            try
            {
                string todaysActivationTableXml = ReadActivationFile(DateTime.Now);
                // Yesterday's file is read as well. Either string passed to SetActivationTableXml
                // may be null.
                string yesterdaysActivationTableXml = ReadActivationFile(DateTime.Now - TimeSpan.FromDays(1));
                LoyaltySession.SetActivationTableXml(todaysActivationTableXml, yesterdaysActivationTableXml);
            }
            catch (Exception e)
            {
                LoyaltyLog.Writer.Write(LogSeverityLevel.ERROR, e.ToString());
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        void OnStart()
        {
            LoyaltyLog.Writer.Write(LogSeverityLevel.INFO, "OnStart() called");
            try
            {
                LoadActivationTable();
            }
            catch (Exception e)
            {
                LoyaltyLog.Writer.Write(LogSeverityLevel.ERROR, e.ToString());
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void OnStop()
        {
            // The file is written before the stop is logged. CreateActivationFile catches its own
            // errors, so the log lines below still run.
            CreateActivationFile();

            LoyaltyLog.Writer.Write(LogSeverityLevel.INFO, ".................................");
            LoyaltyLog.Writer.Write(LogSeverityLevel.INFO, "ObdaTra stopped");
            LoyaltyLog.Writer.Write(LogSeverityLevel.INFO, ".................................");
        }
    }
}
