using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using TelteBex;
using System.Text.RegularExpressions;

namespace SybeDorRserInterface
{
    [Serializable()]
    public class RserScanFileType
    {
        public enum DebugOutputTypes
        {
            POS_DEBOUT = 0,
            AlohaUiLog
        };

        private List<RserScanEventType> _eventTypes = new List<RserScanEventType>();

        public string FileName
        {
            get;
            set;
        }

        public string FileLocation
        {
            get;
            set;
        }

        public DebugOutputTypes OutputType
        {
            get;
            set;
        }

        /// <summary>
        /// Reg Expression format to use for determining exactly which file to to use
        /// Use %DOB% to substitute in Date Of Business
        /// </summary>
        public string FileNamePattern
        {
            get;
            set;
        }

        /// <summary>
        /// This flag is for two modules that may have debout entries on the same date
        /// CTLSRV would be one, return false if the scan is for all dates (to make sure we get one file from CTLSRV)
        /// </summary>
        public bool ScanOnlyDOBEvents
        {
            get;
            set;
        }

        /// <summary>
        /// The first line flag to identity the version of Pos that was working at the time of this scan
        /// </summary>
        public string VersionLineFlag
        {
            get;
            set;
        }

        /// <summary>
        /// Identify an alternative product name, like CTLSRV
        /// </summary>
        public string ProductName
        {
            get;
            set;
        }

        public List<RserScanEventType> EventTypes
        {
            get { return _eventTypes; }
        }

        /// <summary>
        /// Files are listed first, even when reader is null. They are then passed to reader in the
        /// order GetFiles returns, which is not guaranteed to be sorted.
        /// </summary>
        public void GetEventsFromFile(SybeDorRserEventLog eventLog, ILogFileReader reader, string scanDOB, TelteBex.ILogWriter deboutObj)
        {
            string[] filesToSearch = GetFilesToSearch(scanDOB, deboutObj);
            if (reader != null)
            {
                foreach (string fileName in filesToSearch)
                {
                    deboutObj.Write(TelteBex.LogSeverityLevel.Info, "Searching {0} for matching events", fileName);
                    reader.GetEventsFromFile(fileName, this, eventLog);
                }
            }
            else
            {
                deboutObj.Write(TelteBex.LogSeverityLevel.Error, "Unable to find reader for {0}", OutputType);
            }
        }

        /// <summary>
        /// scanDOB goes into the regex unescaped, and IsMatch is unanchored. A pattern such as
        /// DEBOUT.svr therefore matches any name that contains it, with each dot matching any
        /// character.
        /// </summary>
        private string[] GetFilesToSearch(string scanDOB, TelteBex.ILogWriter deboutObj)
        {
            List<string> foundMatches = new List<string>();
            string dataFileName = FileNamePattern.Replace("%DOB%", scanDOB);
            deboutObj.Write(LogSeverityLevel.Info, "Searching for Files matching {0}", dataFileName);
            Regex findFileNamePattern = new Regex(dataFileName);
            DirectoryInfo dirInfo = new DirectoryInfo(GetDirectoryName(deboutObj));
            // Only the top directory is listed; subfolders are not searched.
            FileInfo[] filesInDir = dirInfo.GetFiles();
            foreach (FileInfo file in filesInDir)
            {
                if (findFileNamePattern.IsMatch(file.Name))
                {
                    foundMatches.Add(file.FullName);
                }
            }

            deboutObj.Write(LogSeverityLevel.Info, "Found {0} files", foundMatches.Count);
            return foundMatches.ToArray();
        }

        /// <summary>
        /// Replaces the label for IBERDIR or LOCALDIR
        /// </summary>
        private string GetDirectoryName(TelteBex.ILogWriter deboutObj)
        {
            // Only the exact, case-sensitive %iberdir% token is replaced, and the rest of
            // FileLocation is kept. For example, %iberdir%\TMP with root C:\X gives C:\X\TMP.
            string fenviviaDir = RserScanConfig.GetFenviviaDir();
            if (fenviviaDir == null)
            {
                deboutObj.Write(LogSeverityLevel.Error, "fenviviaDir not found in GetDirectoryName");
                return string.Empty;
            }
            string fileLocation = this.FileLocation;
            fileLocation = fileLocation.Replace("%iberdir%", fenviviaDir);
            return fileLocation;
        }
    }
}
