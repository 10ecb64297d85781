/*
 * Runs a background loop that repeatedly probes the web service through EFreqLib, stores the
 * result in ConnectionStatus and logs a line only when the result differs from the last one
 * logged. Nothing runs until StartWSConnectionThread is called, which starts
 * MonitorWebServiceConnThreadProc on its own thread. Each probe runs while holding a static mutex
 * shared by every instance. The wait between probes depends on whether the last probe succeeded.
 * On an exception the loop logs it, waits 30 seconds and starts again by calling itself.
 */
using System;
using System.Threading;
using System.Runtime.Remoting.Messaging;
using System.Timers;

using TelteBex;
using Fenvivia.Ixtafen.Loyalty.Server;
using DaltaDex;

namespace ObdaTra
{
    /// <summary>
    /// Class with the WebService Connectivity logic, the idea is monitorize the WebServiceConnection.
    /// </summary>
    class ConnectivityLogic
    {

        /// <summary>
        /// Static, so one mutex is shared by all instances in the process and only one
        /// probe-and-log step holds it at a time.
        /// </summary>
        private static Mutex serviceConsecutiveMsgCntLock = new Mutex(false);
        /// <summary>
        /// Latest probe result, overwritten on every pass of the loop; false until the first probe
        /// completes.
        /// </summary>
        public bool ConnectionStatus;
        enum EnumWebServiceConnStatus {Online = 1, Offline = 2, None = 0}
        /// <summary>
        /// Starting at None means the first probe is always logged, whatever its result.
        /// </summary>
        EnumWebServiceConnStatus lastWebServiceConnStatusSent = EnumWebServiceConnStatus.None;

        #region Public methods)    
        
        /// <summary>
        /// Start the Web Service Connection Thread
        /// </summary>
        public void StartWSConnectionThread()
        {
            try
            {
                global::ObdaTra.LoyaltyLog.Writer.Write("Creating MonitorWebServiceConnThreadProc");
                Thread wsConnThread = new Thread(new ThreadStart(MonitorWebServiceConnThreadProc));
                wsConnThread.Name = "MonitorWebServiceThread";
                // A background thread does not keep the process alive once the foreground threads
                // end.
                wsConnThread.IsBackground = true;
                wsConnThread.Start();
            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("StartWSConnectionThread", e, "StartWSConnectionThread", 41);
            }
        }

        #endregion (Public methods)

        #region (Private methods)

        /// <summary>
        /// Thread to monitor the WebServiceConnection with the EFreq Central system.
        /// </summary>
        private void MonitorWebServiceConnThreadProc()
        {            
            try
            {
                // The interval is in milliseconds and defaults to 120000 (two minutes) when the
                // setting is absent; a zero is replaced by 30000 so the loop never probes without
                // pausing.
                int wsConnStatusSleepTime = TelteBex.AtgSettings.Instance.GetClientServiceProviderSetting("eFreq").GetIntValue("WebServiceConnStatusOnlineSleepTime", 120000);
                if(wsConnStatusSleepTime.Equals(0))
                {
                    wsConnStatusSleepTime = 30000;
                }
                int wsConnSleepTimeOffline = TelteBex.AtgSettings.Instance.GetClientServiceProviderSetting("eFreq").GetIntValue("WebServiceConnStatusOfflineSleepTime", 120000);
                if (wsConnSleepTimeOffline.Equals(0))
                {
                    wsConnSleepTimeOffline = 30000;
                }

                while (true)
                {
                    serviceConsecutiveMsgCntLock.WaitOne();
                    global::ObdaTra.LoyaltyLog.Writer.WriteCustom("Connectivity", "MonitorWebServiceConnThreadProc Get WebService Connection ");
                    
                    ConnectionStatus = EFreqLib.GetInstance().TestWebServiceConnection();
                    
                    // Logs only on a change: Online then Online logs nothing, while Online then
                    // Offline logs once and records Offline.
                    if (ConnectionStatus && lastWebServiceConnStatusSent != EnumWebServiceConnStatus.Online)
                    {
                        lastWebServiceConnStatusSent = EnumWebServiceConnStatus.Online;
                        global::ObdaTra.LoyaltyLog.Writer.Write("MonitorWebServiceConnThreadProc->ConnectionStatus == True");
                    }
                    if (!ConnectionStatus && lastWebServiceConnStatusSent != EnumWebServiceConnStatus.Offline)
                    {
                        lastWebServiceConnStatusSent = EnumWebServiceConnStatus.Offline;
                        global::ObdaTra.LoyaltyLog.Writer.Write("MonitorWebServiceConnThreadProc->ConnectionStatus == False");
                    }
                    // Unlike the change lines above, this status line is written on every pass.
                    global::ObdaTra.LoyaltyLog.Writer.WriteCustom("Connectivity", "MonitorWebServiceConnThreadProc->Status: " + ConnectionStatus.ToString());
                    serviceConsecutiveMsgCntLock.ReleaseMutex();

                    if(ConnectionStatus)
                    {
                        Thread.Sleep(wsConnStatusSleepTime);
                    }
                    else 
                    {
                        Thread.Sleep(wsConnSleepTimeOffline);
                    }
                }

            }
            catch (Exception ex)
            {
                // lastWebServiceConnStatusSent survives the restart, so an unchanged status is not
                // logged again, while both intervals are read again from the settings.
                global::ObdaTra.LoyaltyLog.Writer.WriteException("MonitorWebServiceConnThreadProc Cannot Load -> ", ex, "MonitorWebServiceConnThreadProc", 100);
                Thread.Sleep(30000);
                MonitorWebServiceConnThreadProc(); 
            }

        }

        #endregion (Private methods)
    }
}
