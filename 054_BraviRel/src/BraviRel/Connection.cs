/*
 * Connects to the Aloha entities for one terminal and tracks whether they are ready. The
 * constructor fixes the logger and the terminal id. InitEntities must then be called: it obtains
 * the entities once, routes their readiness events through a wrapper into
 * EntitiesReadyStateChanged, and sets the starting IsReady value. That handler records the new
 * state, looks up LocalTerminal whenever the state is ready, and raises ReadyStateChanged only
 * when the state actually changed.
 */
using System;
using System.Linq;
using AtgConnect ;
using System.Runtime.InteropServices;
using TelteBex;

namespace BraviRel
{
    [ComVisible(false)]
    public class Connection
    {  
        private ILogWriter MyLogger;
        private int mLocalTerminalId;
        /// <summary>
        /// Receives the entities' readiness events and passes each one on to
        /// EntitiesReadyStateChanged.
        /// </summary>
        private ReadyStateChangedWrapper mReadyWrapper;

        /// <summary>
        /// Notify subscribers when the readiness state of the connection changes.
        /// </summary>
        public event ReadyStateChangedDel ReadyStateChanged;      

        /// <summary>
        /// Returns the Aloha Entities BOs
        /// </summary>
        public IAlohaEntities AlohaEntities
        {
            get;
            private set;
        }
        /// <summary>
        /// Returns the details of the local terminal. IE, the terminal on which your active EXE runs.
        /// </summary>
        public ITerminalOps LocalTerminal
        {
            get;
            private set;
        }

        /// <summary>
        /// False until InitEntities reads it from the entities, then updated on each readiness
        /// event.
        /// </summary>
        public bool IsReady
        {
            get;
            private set;
        }
        

        /// <summary>
        /// A null debout is replaced by a writer from DeboutWriter. localTerminalId is used later
        /// to look up LocalTerminal once the entities are ready.
        /// </summary>
        public Connection(ILogWriter debout, int localTerminalId)
        {
            MyLogger = null;
            mLocalTerminalId = 0;
            // are we initializing with our own debout writer?
            if (null == debout)
            {
                debout = DeboutWriter.ProvideLogWriter("BraviRel", "DEBOUT.BraviRel");
            }
            MyLogger = debout;
            mLocalTerminalId = localTerminalId;
        }

        /// <summary>
        /// Returns false if the entities cannot be obtained or their readiness cannot be read, and
        /// true otherwise, even when the entities are not ready yet.
        /// </summary>
        public bool InitEntities()
        {
            if (null == AlohaEntities)
            {
                MyLogger.Write("Using AtgConnect, InitEntities()");
                // Get the interface entry point object.
                try
                {    
                    AlohaEntities = AlohaEntitiesFactory.GetAlohaEntities();
                }
                catch (Exception er)
                {
                    MyLogger.WriteException("InitEntities() threw while trying to get AlohaEntities", er);
                    AlohaEntities = null;
                    return false;
                }
            }
            // The wrapper is hooked up before IsReady is read, so a readiness change that arrives
            // afterwards still reaches EntitiesReadyStateChanged.
            mReadyWrapper = new ReadyStateChangedWrapper();
            mReadyWrapper.ReadyStateChanged += new ReadyStateChangedDel(EntitiesReadyStateChanged);
            AlohaEntities.ReadyStateChanged += mReadyWrapper.ReadyStateChangedHander;

            // Is our BOs ready?
            try
            {
                IsReady = AlohaEntities.IsReady;
                if (IsReady)
                {
                    // IsReady is already true here, so the handler sees no change: it looks up
                    // LocalTerminal but does not raise ReadyStateChanged.
                    EntitiesReadyStateChanged(new ReadyStateChangedArgs(true, string.Empty));
                }

                else
                {
                    MyLogger.Write("AlohaEntities.IsReady == false");
                }
            }
            catch (Exception er)
            {
                MyLogger.WriteException("InitEntities() threw", er);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Example: with IsReady false, an event with NewState true sets IsReady, looks up
        /// LocalTerminal and notifies subscribers; a second true event only looks up the terminal
        /// again.
        /// </summary>
        private void EntitiesReadyStateChanged(ReadyStateChangedArgs e)
        {
            try
            {
                // Save ready state from the event and notify anyone interested
                string str = "AlohaEntities ReadyStateChnged fired IsReady: " + e.NewState + ", old state: " + IsReady;
                if (!string.IsNullOrEmpty(e.Line1))
                {
                    str += ", OldState: " + e.Line1;
                }
                MyLogger.Write(str);
                bool bChanged = (IsReady != e.NewState);
                IsReady = e.NewState;
                if (IsReady)
                {
                    LocalTerminal = AlohaEntities.FindTerminalOps(mLocalTerminalId);
                    if (null == LocalTerminal)
                    {
                        MyLogger.Write(LogSeverityLevel.ShowStopper, "EntitiesReadyStateChanged(): LocalTerminalOps is null");
                        // Returning here skips the subscriber notification, although IsReady has
                        // already been set to true.
                        return;
                    }
                }
                if (bChanged && null != ReadyStateChanged)
                {
                    ReadyStateChanged(e);
                }
            }
            catch (Exception er)
            {
                MyLogger.WriteException("AlohaEntities ReadyStateChanged fired", er);
            }
        }
    }
}
