using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Core;
using log4net.Filter;
using log4net.Layout;

namespace Aloha.Automation.Integration
{
    /// <summary>
    ///   Initializes logging
    /// </summary>
    public class ProductLoggingInitializer
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(ProductLoggingInitializer));
        private const string TMPFolderName = "tmp";

        /// <summary>
        ///   Determines the current product that we are using
        /// </summary>
        /// <returns>Returns the current product</returns>
        public static Module DetermineCurrentProduct(IList<string> cachedLogging)
        {
            // This is the name of the assembly containing this code, not the calling program. The
            // checks below match on substrings of it.
            string assemblyName = Assembly.GetExecutingAssembly().GetName().Name;
            Module product;
            // Order matters: the first match wins. A name containing both "Kitchen" and
            // "Activities" maps to Kitchen.
            if (assemblyName.Contains("AlohaTransactionGateway"))
            {
                product = Module.ATG;
            }
            else if (assemblyName.Contains("Kitchen"))
            {
                product = Module.Kitchen;
            }
            else if (assemblyName.Contains("Activities"))
            {
                product = Module.Aloha;
            }
            else if (assemblyName.Contains("AMob") || assemblyName.Contains("Mobile"))
            {
                product = Module.Mobile;
            }
            else if (assemblyName.Contains("Annotator"))
            {
                product = Module.StoreActivityAnnotator;
            }
            else
            {
                // Any name not matched above falls back to Takeout.
                product = Module.Takeout;
            }
            cachedLogging.Add(
                string.Format("Executing Assembly is {0} so using product {1}", assemblyName, product));
            return product;
        }

        /// <summary>
        ///   Configures logging so that the proper log file will be used to capture all info, warnings, and errors from any Automation Application.
        /// </summary>
        /// <param name="product">the current product being automated.  Used to display which Module we are automating in the log entries</param>
        /// <param name="cachedLogging">Log messages that were logged before a proper logger was in place</param>
        public static void ConfigureLogging(Module product, IEnumerable<string> cachedLogging)
        {
            // Kitchen and Mobile set up their own logging, so no appender is added here. Cached
            // messages are still written below.
            if (product == Module.Kitchen || product == Module.Mobile)
            {
                Log.InfoFormat(
                    "Logging for {0} is configured through {0} itself, so no Automation Specific logging will be set up here",
                    product);
            }
            else
            {
                try
                {
                    string loggingParentDirectory = DetermineLoggingParentDirectory();
                    string tmpDirectory = string.Format(@"{0}\{1}", loggingParentDirectory, TMPFolderName);

                    // create log file pattern 
                    var layout =
                        new PatternLayout(@"%date [%thread] %-5level %logger [%property{NDC}] - %message%newline");
                    // For example, a parent of C:\Aloha and product ATG give
                    // C:\Aloha\tmp\DEBOUT.ATG.AP.
                    var fileName = string.Format(@"{0}\DEBOUT.{1}.AP", tmpDirectory, Enum.GetName(typeof (Module), product));
                    var logLevel = Level.Info;
                    // At most one 1 MB backup is kept. MinimalLock opens the file only while
                    // writing, so other processes can also write to it.
                    var fileAppender = new RollingFileAppender
                                           {
                                               File = fileName,
                                               MaximumFileSize = "1MB",
                                               MaxSizeRollBackups = 1,
                                               StaticLogFileName = true,
                                               LockingModel = new FileAppender.MinimalLock(),
                                               Layout = layout,
                                               Threshold = logLevel
                                           };
                    // add filter to remove other logging that isn't necessary
                    fileAppender.AddFilter(new LoggerMatchFilter {LoggerToMatch = "Aloha.Automation.Integration", AcceptOnMatch = true});
                    // ActivateOptions must run on the layout and the appender before Configure is
                    // called, or the new settings do not take effect.
                    layout.ActivateOptions();
                    fileAppender.ActivateOptions();
                    // This adds the appender to the root logger. Calling this method again adds
                    // another appender.
                    BasicConfigurator.Configure(fileAppender);
                    Log.InfoFormat("Logging to {0} at {1} level", fileName, logLevel);
                }
                catch (Exception e)
                {
                    // The console is used because the file logger may not exist when this fails.
                    global::System.Console.Out.WriteLine("Couldn't fully log because of an exception {0}", e);
                    Log.Error("Logging failed to fully initialize because of an exception", e);
                }
            }

            // log whatever messages were cached
            foreach (string logEntry in cachedLogging)
            {
                // Messages gathered before logging was set up are replayed here, in their original
                // order, at Info level.
                Log.Info(logEntry);
            }
        }

        /// <summary>
        ///     Extracts from the system some location to store the log
        /// </summary>
        /// <returns>The first folder set in KITCHENFOLDER, LOCALDIR or IBERDIR; if none is set, defaults to C:\Aloha</returns>
        private static string DetermineLoggingParentDirectory()
        {
            try
            {
                var environment = new Environment();
                // The order decides priority: KITCHENFOLDER first, then LOCALDIR, then IBERDIR.
                // Empty values are skipped.
                foreach (
                    string environmentVariable in new[] {"KITCHENFOLDER", "LOCALDIR", "IBERDIR"})
                {
                    var logFileLocation = environment.GetEnvironmentVariable(environmentVariable, global::System.EnvironmentVariableTarget.Machine);
                    if (!string.IsNullOrEmpty(logFileLocation)) return logFileLocation;
                }
            }
            catch (Exception)
            {
                global::System.Console.Out.WriteLine("Could not access environment.  This shouldn't happen");
            }
            // C:\Aloha is used when none of the variables is set, or when reading them throws.
            return "C:\\Aloha";
        }
    }
}
