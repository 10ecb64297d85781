/*
 * Runs the end-of-day step for the loyalty plug-in: EODProcess logs the call, empties the shared
 * Dalrorex check-to-card map, then logs that it was cleared. Any exception is logged and not
 * rethrown. ServiceStop only stores and returns a flag.
 */
using System;
using TelteBex;
using Microsoft.Win32;

namespace ObdaTra
{
    class AtgPluginEODProcessInternal : SybeDorServiceProxy.SybeDorPlugInEODProcess
    {
        private bool m_stop = false;
        public AtgPluginEODProcessInternal()
        { }

        #region SybeDorServiceProxy.SybeDorPlugInEODProcess Members
        public void EODProcess()
        {
            try
            {
                LoyaltyLog.Writer.Write("EODProcess is called");
                // Empties the shared Dalrorex check-to-card map, so lookups for earlier checks find
                // nothing after end of day.
                global::ObdaTra.DalrorexTransactionMap.CreateObject().ClearDictionary();
                LoyaltyLog.Writer.Write("EODProcess - Cleared check and card associations");
            }
            catch(Exception e)
            {
                // The failure is only logged, so the caller of EODProcess never sees an exception
                // from this step.
                LoyaltyLog.Writer.WriteException("EODProcess", e, "EODProcess", 26);
            }
        }

        public bool ServiceStop
        {
            get
            {
                return m_stop;
            }
            set
            {
                m_stop = value;
            }
        }

        #endregion
    }
}
