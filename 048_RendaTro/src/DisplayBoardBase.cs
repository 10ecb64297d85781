/*
 * Holds the state and logging shared by display board processors: a terminal number, a
 * DisplayRoutes link, flags for a started order and for stopped updates, and a static table of
 * control-character names. Subclasses must implement UpdateDisplay and may override the order
 * hooks, which do nothing here. The logger is static, so every instance writes through whichever
 * writer the most recent constructor installed.
 */
using System;
using System.Xml.Serialization;
using TelteBex;

namespace RendaTro
{
    /// <summary>
    /// Abstract base class for display board processors
    /// </summary>
    internal abstract class DisplayBoardBase
    {
        static DisplayBoardBase()
        {
            // Names are indexed by character code, so CtrlStrings[13] is "CR"; the 33 entries
            // cover codes 0 through 32.
            CtrlStrings = new string[]
            {
                "NUL","SOH","STX","ETX","EOT","ENQ","ACK","BEL",
                "BS","HT","NL","VT","NP","CR","SO","SI","DLE",
                "DC1","DC2","DC3","DC4","NAK","SYN","ETB","CAN",
                "EM","SUB","ESC","FS","GS","RS","US","SP"
            };
        }

        protected static string[] CtrlStrings;

        protected readonly int Terminal;
        protected readonly DisplayRoutes DisplayRoutes;

        private bool StopUpdatingDisplay = false;
        private bool OrderHasStarted = false;

        public abstract void UpdateDisplay(int checkId);

        private static ILogWriter DebugLog = null;
        protected static ILogWriter Debout
        {
            get { return DisplayBoardBase.DebugLog; }
            set { DisplayBoardBase.DebugLog = value; }
        }

        public DisplayBoardBase(DisplayRoutes displayRoutes, int terminal, ILogWriter debout)
        {
            // A null writer is replaced by a NullLogWriter so later Debout calls need no null
            // checks.
            ILogWriter writer = debout;
            if (debout == null)
            {
                writer = new NullLogWriter();
            }

            // Debout is static, so this replaces the logger for every existing instance as well,
            // not just this one.
            Debout = writer;
            Debout.Write(LogSeverityLevel.Debug, "DisplayBoard : Creating DisplayBoardBase processor");

            DisplayRoutes = displayRoutes;
            Terminal = terminal;

            // The null check comes after logging and assignment, so a null displayRoutes still
            // replaces the shared logger before the exception is thrown.
            if (DisplayRoutes == null)
            {
                throw new ArgumentNullException("displayRoutes");
            }
        }

        /// <summary>
        /// Id associated with a display board processor
        /// </summary>
        public int Id
        {
            // Looked up through DisplayRoutes on each read rather than stored.
            get { return DisplayRoutes.GetDisplayId(Terminal); }
        }

        /// <summary>
        /// Stop updating
        /// </summary>
        public bool StopUpdating
        {
            get { return StopUpdatingDisplay; }
            set
            {
                // Only an actual change is logged and stored; setting the same value again does
                // nothing.
                if (StopUpdatingDisplay != value)
                {
                    Debout.Write("StopUpdating changing from {0} to {1}", StopUpdatingDisplay, value);
                    StopUpdatingDisplay = value;
                }
            }
        }

        public bool OrderStarted
        {
            get { return OrderHasStarted; }
            set { OrderHasStarted = value; }
        }

        public virtual DisplayBoardTypes ProcessorType
        {
            // Reading this throws NotSupportedException unless a subclass overrides it, as the
            // MireVia board does.
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// The processor should cancel part or all of a customer order
        /// </summary>
        /// <param name="checkId">A sales check ID</param>
        public virtual void CancelOrder(int checkId) { }

        /// <summary>
        /// The processor should finish the processing of a customer order
        /// </summary>
        public virtual void EndOfOrder(int checkId) { }

        public virtual void DisplayBoardTest() { }

        public virtual void ClearDisplayTracker() { }
    }
}
