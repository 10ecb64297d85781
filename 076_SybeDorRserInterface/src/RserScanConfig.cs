/*
 * Finds and deserializes the RSER scan definition, which lists the log files to scan and the event
 * patterns to look for in each. GetRserScanConfig resolves a base folder through GetFenviviaDir
 * (IBERDIR, else LOCALDIR), then its EXTDATA subfolder, then reads
 * EXTDATA\Rser\RSER_definition.xml. If any of these steps finds nothing, it logs the problem and
 * returns null. WriteConfigSample builds a two-file-type example in code and serializes it to
 * EXTDATA\RSER_definition.xml. RserScanFileType also calls GetFenviviaDir to expand %iberdir% in
 * file locations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.IO;
using TelteBex;

namespace SybeDorRserInterface
{
    [Serializable()]
    public class RserScanConfig
    {
        /// <summary>
        /// XML deserialization adds items to this list through the get-only FileTypes property, so
        /// the list instance must already exist and must not be replaced.
        /// </summary>
        private List<RserScanFileType> _fileTypes = new List<RserScanFileType>();
        private bool _deboutVerbose;

        /// <summary>
        /// The file name that GetRserScanConfig looks for inside the EXTDATA\Rser folder.
        /// </summary>
        public const string RserDefName = "RSER_definition.xml";

        public bool DeboutVerbose
        {
            get { return _deboutVerbose; }
            set { _deboutVerbose = value; }
        }

        public List<RserScanFileType> FileTypes
        {
            get { return _fileTypes; }
        }


        // Don't allow anyone to create an instance, this class gets
        // serialized and read from a file.
        private RserScanConfig()
        {
        }

        /// <summary>
        /// Reads Configuration file and returns an object representing the
        /// Events and where to find them
        /// </summary>
        public static RserScanConfig GetRserScanConfig(ILogWriter deboutObj)
        {
            RserScanConfig config;
            string extDataPath = GetFenviviaExtDir();
            if (extDataPath == null)
            {
                deboutObj.Write(LogSeverityLevel.Error, "Could not get FenviviaExtDir");
                return null;
            }
            // If IBERDIR names an existing folder D, the file read here is
            // D\EXTDATA\Rser\RSER_definition.xml.
            string configFile = extDataPath + "\\Rser\\" + RserDefName;

            if (!File.Exists(configFile))
            {
                deboutObj.Write(LogSeverityLevel.Error, "Could not find {0}", configFile);            
                return null;
            }

            // Malformed XML makes Deserialize throw, and nothing here catches it, so the exception
            // reaches the caller instead of turning into a null return.
            XmlSerializer ser = new XmlSerializer(typeof(RserScanConfig));
            using (TextReader reader = new StreamReader(configFile))
            {
                config = (RserScanConfig)ser.Deserialize(reader);
                // A null result is logged and then still returned, so callers must handle null
                // from every failure path.
                if (config == null)
                {
                    deboutObj.Write(LogSeverityLevel.Error, "config not read from {0}", configFile);            
                }
                else
                {
                    deboutObj.Write(LogSeverityLevel.Info, "config read from {0}", configFile);            
                }

                return config;
            }
        }

        /// <summary>
        /// When the data folder cannot be found, this returns without any message, since it has no
        /// log writer to report to.
        /// </summary>
        public static void WriteConfigSample()
        {
            string extDataPath = GetFenviviaExtDir();
            if (extDataPath == null)
            {
                return;
            }
            string configFile = extDataPath + "\\RSER_definition.xml";

            if (File.Exists(configFile))
            {
                File.Delete(configFile);
            }

            RserScanFileType posDeboutEvents = new RserScanFileType();
            posDeboutEvents.FileLocation = "%iberdir%\\TMP";
            // This is a regular expression: RserScanFileType replaces %DOB% with the business date
            // before matching file names, and the escaped dots match literal dots.
            posDeboutEvents.FileNamePattern = "DEBOUT\\.%DOB%\\.\\d+";
            posDeboutEvents.OutputType = RserScanFileType.DebugOutputTypes.POS_DEBOUT;
            posDeboutEvents.ScanOnlyDOBEvents = false;
            posDeboutEvents.VersionLineFlag = "\"FENVIVIA started";
            posDeboutEvents.ProductName = "ALOHA_POS";
            
            // RserScanEventType.TextToSearchRegex compiles TextToSearch as a regular expression,
            // which is why the colons in the patterns below are escaped.
            RserScanEventType eventType = new RserScanEventType();
            eventType.TextToSearch = @"OS, CPU AND MEMORY INFORMATION";
            eventType.Severty = EventSeverity.Low;
            eventType.SkipLines = 1;
            eventType.GatherLines = 4;
            eventType.Notes = "Checking for WIT 44";
            posDeboutEvents.EventTypes.Add(eventType);

            eventType = new RserScanEventType();
            eventType.Severty = EventSeverity.Severe;
            eventType.TextToSearch = @"Mini Dump\:";
            eventType.SkipLines = 1;
            eventType.GatherLines = 2;
            eventType.Notes = "Was Sam's fault";
            posDeboutEvents.EventTypes.Add(eventType);

            eventType = new RserScanEventType();
            eventType.TextToSearch = @"Call stack\:";
            eventType.Severty = EventSeverity.Moderate;
            eventType.SkipLines = 1;
            eventType.GatherLines = 5;
            eventType.Notes = "Still looking";
            posDeboutEvents.EventTypes.Add(eventType);

            RserScanConfig config = new RserScanConfig();
            config.FileTypes.Add(posDeboutEvents);

            RserScanFileType ctlSvrEvents = new RserScanFileType();
            ctlSvrEvents.FileLocation = "%iberdir%\\TMP";
            // There is no %DOB% token, so this name matches on every business date, and its
            // unescaped dot matches any character.
            ctlSvrEvents.FileNamePattern = "DEBOUT.svr";
            ctlSvrEvents.OutputType = RserScanFileType.DebugOutputTypes.POS_DEBOUT;
            ctlSvrEvents.ScanOnlyDOBEvents = true;
            ctlSvrEvents.VersionLineFlag = "\"CTLSVR: Started";
            ctlSvrEvents.ProductName = "CTLSVR";

            eventType = new RserScanEventType();
            eventType.TextToSearch = @"""CTLSVR: Start background processing";
            eventType.Severty = EventSeverity.Low;
            eventType.SkipLines = 0;
            eventType.GatherLines = 0;
            eventType.Notes = "Gathering usage data";
            ctlSvrEvents.EventTypes.Add(eventType);
            config.FileTypes.Add(ctlSvrEvents);

            config._deboutVerbose = true;

            // save it
            XmlSerializer ser = new XmlSerializer(typeof(RserScanConfig));
            // StreamWriter creates the file at EXTDATA\RSER_definition.xml, not inside the Rser
            // subfolder that GetRserScanConfig reads from.
            using (TextWriter writer = new StreamWriter(configFile))
            {
                ser.Serialize(writer, config);
            }
        }

        /// <summary>
        /// Prefers IBERDIR, falls back to LOCALDIR, and returns null when neither names an existing
        /// directory. An unset variable yields null, and Directory.Exists reports false for null.
        /// </summary>
        public static string GetFenviviaDir()
        {
            string fenviviaDir = System.Environment.GetEnvironmentVariable("IBERDIR");
            if (!Directory.Exists(fenviviaDir))
            {
                fenviviaDir = System.Environment.GetEnvironmentVariable("LOCALDIR");
                if (!Directory.Exists(fenviviaDir))
                {
                    return null;
                }
            }
            return fenviviaDir;
        }

        /// <summary>
        /// Appends EXTDATA to the base folder and returns null unless that subfolder exists, so
        /// both callers can stop early.
        /// </summary>
        private static string GetFenviviaExtDir()
        {
            string fenviviaDir = GetFenviviaDir();
            if (fenviviaDir == null)
            {
                return null;
            }
            string extDataDir = fenviviaDir + "\\EXTDATA";
            if (!Directory.Exists(extDataDir))
            {
                return null;
            }
            return extDataDir;
        }


    }


}
