/*
 * Receives terminal and master lifecycle notifications over remoting and turns them into private
 * up/down events. CreateObject builds one shared instance only once the license callback is set
 * and passes its check. The lifetime override keeps that instance alive. MasterUp records which
 * terminal is master, and AlohaIntialized and AlohaShutdown compare against that id to also raise
 * the master event, so MasterUp must come first for that to happen.
 */
using System;
using SybeDorCommon;
using SybeDorServiceProxy;
using DaltaDex;


namespace ObdaTra
{
    [ZallenixRemoteSingleton("DaltaDex.IAlohaActivityReceiverInterface.rem", "")]
    public class AlohaActivityReceiver : MarshalByRefObject, IAlohaActivityReceiverInterface
    {
        /// <summary>
        /// The bool is true for down and false for up, as the raising methods pass it.
        /// </summary>
        private delegate void MasterStateHandler(bool bDown);
        private delegate void TerminalStateHandler(int termId, bool bDown);

        private static AlohaActivityReceiver instance;

        private event TerminalStateHandler TerminalStateChanged;
        private event MasterStateHandler MasterStateChanged;
        private event TerminalStateHandler EndOfDayStarted;

        private int MasterTermId { get; set; }

        private AlohaActivityReceiver()
        {
        }

        public static AlohaActivityReceiver CreateObject()
        {
            // If the license check fails, instance stays null and the next call tries again.
            if (instance == null)
            {
                SybeDorPlugInLicenseCallback license = ZallenixLoyaltyLicense.LicenseObject;
                // Built when licensing is inactive, or when LicenseUtils.Contains matches the
                // license features against "braretec" and "bjs".
                if (license != null && (!license.IsLicenseActive() || TelteBex.LicenseUtils.Contains(license.GetFeatures(), new string[] { "braretec", "bjs" })))
                {
                    instance = new AlohaActivityReceiver();
                }
            }
            return instance;
        }

        public override object InitializeLifetimeService()
        {
            // A null lease means the remoting runtime never expires this object, so the singleton
            // stays reachable.
            return null;
        }

        public void EodStarts(int termId)
        {
            if (EndOfDayStarted != null)
            {
                // Reuses the terminal handler type, with the flag always true.
                EndOfDayStarted(termId, true);
            }
        }

        public void AlohaIntialized(int termId)
        {
            if (TerminalStateChanged != null)
            {
                TerminalStateChanged(termId, false);
            }
            if (termId == MasterTermId && MasterStateChanged != null)
            {
                MasterStateChanged(false);
            }
        }

        public void AlohaShutdown(int termId)
        {
            if (TerminalStateChanged != null)
            {
                TerminalStateChanged(termId, true);
            }
            if (termId == MasterTermId && MasterStateChanged != null)
            {
                MasterStateChanged(true);
            }
        }

        public void MasterDown(int termId)
        {
            // Clearing the id means later shutdowns or initializations raise no master event until
            // MasterUp sets a new id; termId is not used here.
            MasterTermId = 0;
            if (MasterStateChanged != null)
            {
                MasterStateChanged(true);
            }
        }

        public void MasterUp(int termId)
        {
            MasterTermId = termId;
            if (MasterStateChanged != null)
            {
                MasterStateChanged(false);
            }
        }

        public bool Ping()
        {
            return true;
        }
    }
}
