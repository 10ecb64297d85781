/*
 * Exposes a remoting singleton through which callers report a terminal's FOH screen state, which
 * is then pushed to every subscriber of the screen-change event. CreateObject builds the single
 * instance after a license check. NotifyScreenState wraps its inputs in an args object and hands
 * it to NotifyThread, which queues one work item per subscriber on a shared static thread pool.
 * Failures are logged, never thrown back to the caller.
 */
using System;
using DaltaDex;
using ObdaTra;
using SybeDorServiceProxy;
using Amib.Threading;
using System.Threading;

namespace ObdaTra.eFreq
{
    [ZallenixRemoteSingleton("DaltaDex.IeFreqFOHActivity.rem", "TalleNoFreqLoyalty")]
    public class FOHScreenActivity : MarshalByRefObject, IeFreqFOHActivity, IDisposable
    {
        private static FOHScreenActivity myInstance = null;
        private bool disposed = false;
        private static SmartThreadPool m_objThreadPool = null;

        private FOHScreenActivity()
        {
        }

        ~FOHScreenActivity()
        {
            Dispose(false);
        }
        protected void Dispose(Boolean disposing)
        {
            if (!this.disposed)
            {

            }

            this.disposed = true;
        }

        public static FOHScreenActivity CreateObject()
        {
            if (myInstance == null)
            {
                SybeDorCommon.SybeDorPlugInLicenseCallback myLicense = ZallenixLoyaltyLicense.LicenseObject;
                // An instance is made when there is no license, when the license is inactive, or
                // when its features include "efreq"; an active license without "efreq" leaves
                // myInstance null, so this call returns null and a later call runs the check
                // again.
                if (myLicense == null || !myLicense.IsLicenseActive() || TelteBex.LicenseUtils.Contains(myLicense.GetFeatures(), "efreq"))
                {
                    myInstance = new FOHScreenActivity();
                }
            }
            return myInstance;
        }
        #region IDispose methods
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
        public override object InitializeLifetimeService()
        {
            // A null lease means the remoting lifetime service never expires this object, so the
            // singleton stays reachable for remote clients.
            return null;
        }

        public static SmartThreadPool ThreadPool
        {
            get
            {
                if (m_objThreadPool == null)
                {
                    // Built on first use and kept for the life of the process; setting both
                    // minimum and maximum to 16 gives a fixed set of 16 workers.
                    m_objThreadPool = new SmartThreadPool(new STPStartInfo { MaxWorkerThreads = 16, MinWorkerThreads = 16 });
                }
                return m_objThreadPool;
            }
        }

        public event eFreqFOHScreenChangeDelegate eFreqFOHScreenChangeEvent;
        public void NotifyScreenState(int TermId, string cardNumber, FOHScreenState fohScreen)
        {
            try
            {
                eFreqFOHActivityArgs notifyParam = new eFreqFOHActivityArgs(TermId, cardNumber, fohScreen);
                NotifyThread(notifyParam);
            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("FOHScreenActivity.NotifyScreenState", e);                
            }
        }
        private void NotifyThread(eFreqFOHActivityArgs notifyParam)
        {
            // Without the DEVELOPMENT feature the notification is dropped silently and nothing is
            // queued.
            if (Atg.FeatureManager.FeatureManager.Instance.HasFeature(Atg.FeatureManager.Features.DEVELOPMENT))
            {
                try
                {
                    if (eFreqFOHScreenChangeEvent != null && notifyParam != null)
                    {
                        // Each subscriber gets its own work item, so one slow or failing handler
                        // does not delay the others, and the caller returns without waiting for
                        // delivery.
                        Delegate[] delegateArray = eFreqFOHScreenChangeEvent.GetInvocationList();
                        eFreqFOHActivityArgs fohActivityArgs = notifyParam;
                        if (delegateArray != null)
                        {
                            foreach (Delegate d in delegateArray)
                            {
                                eFreqFOHScreenChangeDelegate eventDel = (eFreqFOHScreenChangeDelegate)d;
                                // The delegate is passed in as the work item's state argument, so
                                // each lambda's del is that item's own subscriber.
                                ThreadPool.QueueWorkItem(del =>
                                {
                                    try
                                    {
                                        del(fohActivityArgs);
                                    }
                                    catch (System.Exception ex)
                                    {
                                        // A throwing subscriber is unsubscribed so later
                                        // notifications skip it; the second log line assumes the
                                        // usual cause is a remote client that has gone away.
                                        eFreqFOHScreenChangeEvent -= del;
                                        global::ObdaTra.LoyaltyLog.Writer.Write("Exception in NotifyScreenState event call: {0}", ex.Message);
                                        global::ObdaTra.LoyaltyLog.Writer.Write("Likely client disconnected from server");
                                    }
                                }
                        , eventDel);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    global::ObdaTra.LoyaltyLog.Writer.WriteException("FOHScreenActivity.NotifyThread", e);
                }
            }
        }
        /// <summary>
        /// Always returns true, so a remote caller can use it to check that the object answers.
        /// </summary>
        public bool Ping()
        {
            return true;
        }

    }
}
