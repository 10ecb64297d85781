/*
 * Exposes a single, remotely reachable communicator that maps terminal ids to display board ids
 * and keeps that mapping as an XML file in the external data directory. Callers reach it through
 * Instance, which is created only when the license callback allows it. Lookups and reroutes first
 * call LoadRoutes, which reads the file once and caches success in m_bRoutesLoaded.
 * SetDisplayRoutes seeds routes only when that load fails, while ResetDisplayRoutes replaces them
 * in every case. All route data lives in the static DisplayRoutes.CurrentRoutes list, which is
 * edited through the shared Routes object and written back by SaveRoutes after each change.
 */
using TelteBex;
using SybeDorCommon;
using SybeDorDisplayBoardConnect;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using LicensePlugIn;

namespace BradeRio
{
    /// <summary>
    /// Marks the class for the service proxy as a remote singleton under the two names given.
    /// </summary>
    [SybeDorServiceProxy.ZallenixRemoteSingleton("TelmeRix.Communicator", "TelmeRix")]
    public class Communicator : MarshalByRefObject, SybeDorDisplayBoardConnect.ICommunicator
    {
        #region Private Members
        /// <summary>
        /// Guards loading and replacing the route list together with the flag below; LoadRoutes,
        /// SetDisplayRoutes and ResetDisplayRoutes each take it.
        /// </summary>
        private object m_lockDbRoutes = new object();
        /// <summary>
        /// True once routes came from the file or from a successful set, and while it is true
        /// LoadRoutes no longer reads the file. It is volatile because DisplayRoutesLoaded and
        /// RerouteToDisplay read or write it without the lock.
        /// </summary>
        private volatile bool m_bRoutesLoaded;
        /// <summary>
        /// Limits the load-failure warning to one until a successful load or set resets it to 0.
        /// </summary>
        private int m_iRouteLoadFailCount;
        #endregion

        /// <summary>
        /// Returning null gives the remoting lease no expiry, so the singleton stays reachable for
        /// the life of the process.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        /// <summary>
        /// Logs the assembly version, then returns Instance, which is null when the license check
        /// refuses creation.
        /// </summary>
        public static Object CreateObject()
        {
            var szVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();

            Debout.Write(".....................................");
            Debout.Write("BradeRio.Communicator version {0} loaded...", szVersion);

            return Instance;
        }

        /// <summary>
        /// return the singleton instance
        /// </summary>
        public static Communicator Instance
        {
            get
            {
                // Creation needs a license callback object. With none, instance stays null, and
                // every later access tries again and logs the failure again.
                if (instance == null)
                {
                    var licenseObj = TelmeRixPlugIn.GetLicenseCallback();
                    // The instance is created when the license is not active or when its features
                    // include "comm"; a null callback blocks creation in both cases.
                    if ((licenseObj != null && !licenseObj.IsLicenseActive())
                        || (licenseObj != null && LicenseUtils.Contains(licenseObj.GetFeatures(), "comm")))
                    {
                        // The second null check inside the lock ensures that concurrent first
                        // accesses build only one instance.
                        lock (lockVar)
                        {
                            if (instance == null)
                            {
                                instance = new Communicator();
                            }
                        }
                    }
                    if (instance == null)
                    {
                        Debout.Write(LogSeverityLevel.Information,
                            "Failed to create instance of \"BradeRio.Communicator\"");
                    }
                    else
                    {
                        Debout.Write("Successfully created an instance of \"BradeRio.Communicator\"");
                    }
                }
                return instance;
            }
        }

        public bool IsAlive()
        {
            return true;
        }

        public static ILogWriter Debout
        {
            get
            {
                // The writer is created on first use with the two logger names shown.
                if (ms_pDebout == null)
                {
                    ms_pDebout = DeboutWriter.ProvideLogWriter("BradeRio.Communicator",
                        "DEBOUT.BradeRio");
                }
                return ms_pDebout;
            }
        }

        public static DisplayRoutes Routes
        {
            get
            {
                // The field initializer already builds an instance, so this branch is only a
                // fallback. Each new DisplayRoutes also empties the shared static route list.
                if (sm_displayRoutes == null)
                {
                    sm_displayRoutes = new DisplayRoutes();
                }
                return sm_displayRoutes;
            }
        }

        #region Private Members
        private static Communicator instance = null;
        private static readonly object lockVar = new object();
        private static ILogWriter ms_pDebout = null;
        private static DisplayRoutes sm_displayRoutes = new DisplayRoutes();
        private static String m_szConfigFile;

        #endregion

        #region ICommunicator Members

        private static String DisplayRoutesFile
        {
            get
            {
                // The path is built once from AtgSettings.Instance.ExtDataDir and then cached for
                // every later save, load and delete.
                if (string.IsNullOrEmpty(m_szConfigFile))
                {
                    m_szConfigFile = String.Format("{0}\\{1}", AtgSettings.Instance.ExtDataDir, "DisplayRoutes.dat");
                }
                return m_szConfigFile;
            }
        }

        /// <summary>
        /// writes the routes to the current config file
        /// </summary>
        void SaveRoutes()
        {
            // The whole save is skipped when feature flag 0 is off, so route changes then stay in
            // memory only.
            if (global::FeatureFlags.FeatureFlags.IsEnabled(0))
            {
                try
                {
                    Debout.Write(2, "SaveRoutes : Saving Displayboard routes");
                    var currentRoutes = DisplayRoutes.CurrentRoutes;
                    if (currentRoutes != null)
                        for (int i = 0; i < currentRoutes.Count; i++)
                        {
                            Debout.Write(2, "Route[{0}]{{ TerminalId = {1}, DisplayId = {2} }}",
                                i, currentRoutes[i].TerminalId, currentRoutes[i].DisplayId);
                        }
                    // Returns false and writes nothing when the list is empty; otherwise the file
                    // is overwritten.
                    if (Routes.SaveRoutes(DisplayRoutesFile))
                    {
                        Debout.Write(2, "SaveRoutes : Successfully saved routes to \"{0}\"",
                            DisplayRoutesFile);
                    }
                    else
                    {
                        Debout.Write(LogSeverityLevel.Information, "SaveRoutes : Failed to save routes to \"{0}\"",
                            DisplayRoutesFile);
                    }
                }
                catch (Exception exc)
                {
                    Debout.WriteException("SaveRoutes", exc);
                }
            }
        }

        /// <summary>
        /// Loads saved destribution from system file.
        /// </summary>
        bool LoadRoutes()
        {
            var bStatus = false;
            try
            {
                // Under the lock, only calls made before the first successful load read the file;
                // later calls return the cached flag without touching disk.
                lock (m_lockDbRoutes)
                {
                    if (m_bRoutesLoaded == false)
                    {
                        m_bRoutesLoaded = Routes.LoadRoutes(DisplayRoutesFile);
                        if (m_bRoutesLoaded)
                        {
                            m_iRouteLoadFailCount = 0;

                            Debout.Write(LogSeverityLevel.Status, "LoadRoutes : Successfully loaded routes from \"{0}\"",
                                DisplayRoutesFile);
                            var currentRoutes = DisplayRoutes.CurrentRoutes;
                            if (currentRoutes != null)
                                for (int i = 0; i < currentRoutes.Count; i++)
                                {
                                    Debout.Write("Route[{0}]{{ TerminalId = {1}, DisplayId = {2} }}",
                                        i, currentRoutes[i].TerminalId, currentRoutes[i].DisplayId);
                                }
                        }
                        else
                        {
                            // Warns only on the first failure in a row. A later success resets the
                            // counter, so a new run of failures warns once again.
                            if (m_iRouteLoadFailCount < 1)
                            {
                                // Only write once.
                                m_iRouteLoadFailCount++;
                                Debout.Write(LogSeverityLevel.Warning, "LoadRoutes : Failed to load routes from \"{0}\"",
                                    DisplayRoutesFile);
                            }
                        }
                    }
                    bStatus = m_bRoutesLoaded;
                }
            }
            catch (Exception exc)
            {
                // Any exception leaves bStatus false, so callers treat the routes as not loaded.
                Debout.WriteException("LoadRoutes", exc);
            }
            return bStatus;
        }

        public void SetDisplayRoutes(DisplayInfo[] routes)
        {
            try
            {
                // The routes passed here are used only when no file could be loaded, so a readable
                // saved file takes precedence over the caller's list.
                if (LoadRoutes() == false)
                {
                    lock (m_lockDbRoutes)
                    {
                        // Null or empty routes return false, which clears the loaded flag while
                        // the previous list stays in place.
                        m_bRoutesLoaded = Routes.SetRoutes(routes);
                        if (m_bRoutesLoaded)
                        {
                            m_iRouteLoadFailCount = 0;
                            Debout.Write(LogSeverityLevel.Status,
                                "SetDisplayRoutes : Successfully set display routes");
                            // Saving here means the next process start can load these routes from
                            // the file instead of needing them passed in again.
                            SaveRoutes();
                        }
                        else
                        {
                            Debout.Write(LogSeverityLevel.Information,
                                "SetDisplayRoutes : Failed to set display routes");
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Debout.WriteException("SetDisplayRoutes", exc);
            }
        }

        public bool DisplayRoutesLoaded()
        {
            return m_bRoutesLoaded;
        }

        /// <summary>
        /// Unlike SetDisplayRoutes, this replaces the routes even when a file was already loaded.
        /// </summary>
        public void ResetDisplayRoutes(DisplayInfo[] routes)
        {
            try
            {
                lock (m_lockDbRoutes)
                {
                    m_bRoutesLoaded = Routes.SetRoutes(routes);
                    if (m_bRoutesLoaded)
                    {
                        m_iRouteLoadFailCount = 0;
                        Debout.Write("ResetDisplayRoutes : Successfully reset display routes");
                        SaveRoutes();
                    }
                    else
                    {
                        Debout.Write(LogSeverityLevel.Information,
                            "ResetDisplayRoutes : Failed to reset display routes");
                    }
                }
            }
            catch (Exception exc)
            {
                Debout.WriteException("ResetDisplayRoutes", exc);
            }
        }


        public int GetDisplayId(int terminalId)
        {
            // The lookup triggers the one-time file load. It returns 0 when no routes could be
            // loaded, and the inner lookup also returns 0 for an empty list.
            if (LoadRoutes())
            {
                return Routes.GetDisplayId(terminalId);
            }
            return 0;
        }

        public int GetTerminalId(int displayId)
        {
            if (LoadRoutes())
            {
                return Routes.GetTerminalId(displayId);
            }
            return 0;
        }

        public bool RerouteToDisplay(int terminalId, int displayId, bool directRouting)
        {
            try
            {
                // Direct routing requires both ids to be positive and marks the routes as loaded.
                // It reports success even when the terminal already points at that display.
                // Non-direct routing skips the checks and returns true only when a change was
                // made.
                if (directRouting)
                {
                    if (terminalId < 1)
                    {
                        Debout.Write(LogSeverityLevel.Information,
                            "RerouteToDisplay : Invalid parmater : terminalId = {0}", terminalId);
                    }
                    else if (displayId < 1)
                    {
                        Debout.Write(LogSeverityLevel.Information,
                            "RerouteToDisplay : Invalid parmater : displayId = {0}", displayId);
                    }
                    else
                    {
                        // Example: terminal 3 on display 5 rerouted to 7 calls Reroute and then
                        // saves; rerouting it to 5 changes nothing but still returns true here.
                        if (GetDisplayId(terminalId) != displayId)
                        {
                            Debout.Write(2,
                                "RerouteToDisplay : Terminal {0} is being Directly Rerouted to Displayboard {1}",
                                terminalId, displayId);
                            Routes.Reroute(terminalId, displayId);
                            SaveRoutes();
                        }
                        // The flag is set without the lock, so later lookups use the in-memory
                        // routes even if no file was ever read.
                        m_bRoutesLoaded = true;
                        return true;
                    }
                }
                else
                {
                    if (GetDisplayId(terminalId) != displayId)
                    {
                        Debout.Write(2,
                            "RerouteToDisplay : Terminal {0} is being Rerouted to Displayboard {1}",
                            terminalId, displayId);
                        Routes.Reroute(terminalId, displayId);
                        SaveRoutes();
                        return true;
                    }
                }
            }
            catch (Exception exc)
            {
                Debout.WriteException("RerouteToDisplay", exc);
            }
            return false;
        }

        public void DeleteDisplayRoutes()
        {
            try
            {
                // Only the file is removed. The loaded flag and the in-memory routes stay, so
                // lookups keep using them until they are replaced.
                if (File.Exists(DisplayRoutesFile))
                {
                    Debout.Write("DeleteDisplayRoutes : Deleting \"{0}\"", DisplayRoutesFile);
                    File.Delete(DisplayRoutesFile);
                }
            }
            catch (Exception exc)
            {
                Debout.WriteException("DeleteDisplayRoutes", exc);
            }
        }

        #endregion
    }

    /// <summary>
    /// Keeps the route list in a static property, so every instance shares it; constructing a new
    /// instance empties it.
    /// </summary>
    public class DisplayRoutes
    {
        public static List<DisplayInfo> CurrentRoutes { get; private set; }

        public DisplayRoutes()
        {
            CurrentRoutes = new List<DisplayInfo>();
        }

        public bool SaveRoutes(string fileName)
        {
            try
            {
                // An empty list is never written, which leaves any existing file untouched;
                // FileMode.Create truncates an existing file before writing.
                if (CurrentRoutes.Count > 0)
                {
                    var serializer = new XmlSerializer(typeof(List<DisplayInfo>));
                    using (var ws = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None))
                    {
                        serializer.Serialize(ws, CurrentRoutes);
                        return true;
                    }
                }
            }
            catch (Exception)
            {
            }
            // Serialization and IO exceptions are swallowed and reported as false.
            return false;
        }

        public bool LoadRoutes(string fileName)
        {
            if (File.Exists(fileName))
            {
                try
                {
                    var serializer = new XmlSerializer(typeof(List<DisplayInfo>));
                    using (var cs = File.OpenRead(fileName))
                    {
                        // Replaces the shared list with the file's contents. On any exception the
                        // old list is kept and false is returned.
                        CurrentRoutes = (List<DisplayInfo>)serializer.Deserialize(cs);
                        return true;
                    }
                }
                catch (Exception)
                {
                }
            }
            return false;
        }

        public bool SetRoutes(DisplayInfo[] routes)
        {
            // Null or empty input leaves the current list unchanged and returns false.
            if (routes != null && routes.Length > 0)
            {
                CurrentRoutes = new List<DisplayInfo>(routes);
                return true;
            }
            return false;
        }
        
        public int GetDisplayId(int terminalId)
        {
            // An empty list answers 0 without searching.
            if (CurrentRoutes.Count < 1)
                return 0;

            // Only the first entry with a matching terminal is used.
            var displayInfo = CurrentRoutes.Find(item => item.TerminalId == terminalId);
            return displayInfo.DisplayId;
        }

        public int GetTerminalId(int displayId)
        {
            if (CurrentRoutes.Count < 1)
                return 0;

            // Only the first entry with a matching display is used.
            var displayInfo = CurrentRoutes.Find(item => item.DisplayId == displayId);
            return displayInfo.TerminalId;
        }

        public void Reroute(int terminalId, int displayId)
        {
            // When feature flag 4 is off nothing changes, although RerouteToDisplay still saves
            // and returns true.
            if (global::FeatureFlags.FeatureFlags.IsEnabled(4))
            {
                DisplayInfo dispInfo;
                // The display is freed first so it is not left assigned to its previous terminal;
                // only the first entry holding it is cleared.
                var index = -1;
                if (CurrentRoutes.Count > 0)
                    index = CurrentRoutes.FindIndex(item => item.DisplayId == displayId);
                if (index >= 0)
                {
                    dispInfo = CurrentRoutes[index];
                    dispInfo.DisplayId = 0;
                    CurrentRoutes[index] = dispInfo; // Remove old display route.
                }
                // Example: [{T1,D2},{T3,D4}] with Reroute(3,2) becomes [{T1,D0},{T3,D2}]. A
                // terminal not yet in the list is appended instead.
                dispInfo = new DisplayInfo()
                {
                    TerminalId = terminalId,
                    DisplayId = displayId
                };
                index = CurrentRoutes.FindIndex(item => item.TerminalId == terminalId);
                if (index >= 0)
                {
                    CurrentRoutes[index] = dispInfo;
                }
                else
                {
                    CurrentRoutes.Add(dispInfo);
                }
            }
        }
    }

}
