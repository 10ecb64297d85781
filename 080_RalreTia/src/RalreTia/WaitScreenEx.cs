using TelteBex;
using System;
using System.Drawing;

namespace RalreTia
{
    /// <summary>
    /// Static wrappers of AtgWaitForm functionality.
    /// </summary>
    public class WaitScreenEx
    {
        #region ********* Private Fields *********
        /// <summary>
        /// One form is shared by all callers; it is created once and never replaced.
        /// </summary>
        private static WaitScreen mWaitForm;

        /// <summary>
        /// WaitForm implements SingleType pattern.
        /// The variable refers instance of the WaitForm.
        /// </summary>
        private static WaitScreenEx mInstance;

        /// <summary>
        /// WaitForm's internal state.
        /// </summary>
        private enum WaitScreenState
        {
            /// <summary>
            /// Wait screen is not active.
            /// </summary>
            Stopped,
            /// <summary>
            /// Wait screen is visible.
            /// </summary>
            Started,
            /// <summary>
            /// Wait screen is not actually invisible but flag set as invisible.
            /// It is used to comunicate instance state between methods: Pause-Restore
            /// </summary>
            Paused
        }

        /// <summary>
        /// The state of the dialog
        /// </summary>
        private static WaitScreenState mState;

        /// <summary>
        /// The log writer
        /// </summary>
        private ILogWriter mLogWriter;

        /// <summary>
        /// The module name
        /// </summary>
        private static string mModuleName;

        /// <summary>
        /// The log file name
        /// </summary>
        private static string mModuleLogFileName;

        /// <summary>
        /// The configuration node name
        /// </summary>
        private static string mModuleConfigNodeName;

        #endregion

        #region ********* Public Members *********

        /// <summary>
        /// The module name
        /// </summary>
        public static string ModuleName
        {
            private get { return mModuleName; }
            set { mModuleName = value; }
        }

        /// <summary>
        /// The log file name
        /// </summary>
        public static string ModuleLogFileName
        {
            private get { return mModuleLogFileName; }
            set { mModuleLogFileName = value; }
        }

        /// <summary>
        /// The name of the configuration node
        /// </summary>
        public static string ModuleConfigNodeName
        {
            private get { return mModuleConfigNodeName; }
            set { mModuleConfigNodeName = value; }
        }

        #endregion

        #region ********* Constructor *********
        /// <summary>
        /// WaitForm implements SingleType pattern.
        /// Thus the method can be used to get access to it. 
        /// </summary>
        /// <returns>The <see cref="WaitScreenEx"/>.</returns>
        /// <exception cref="Exception"> <see cref="Exception"/></exception>
        private static WaitScreenEx getInstance()
        {
            // Creates the wrapper only once; mState is reset to Stopped only at that first
            // creation.
            if (mInstance == null)
            {
                mInstance = new WaitScreenEx();
                mState = WaitScreenState.Stopped;
            }
            return mInstance;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WaitScreenEx"/> class.
        /// </summary>
        /// <exception cref="System.Exception">ModuleName, ModuleLogFileName, and ModuleConfigNodeName values must be set before using WaitScreen.</exception>
        private WaitScreenEx()
        {
            // Prevent calling the constructor without all the required fields being set
            if (string.IsNullOrEmpty(ModuleName) ||
                string.IsNullOrEmpty(ModuleLogFileName) ||
                string.IsNullOrEmpty(ModuleConfigNodeName))
            {
                // Thrown when Start runs before Create has set all three names.
                throw new Exception("ModuleName, ModuleLogFileName, and ModuleConfigNodeName values must be set before using WaitScreen.");
            }

            mLogWriter = DeboutWriter.ProvideLogWriter(ModuleName, ModuleLogFileName);
            if (mWaitForm == null)
            {
				mWaitForm = new WaitScreen(ModuleConfigNodeName, mLogWriter, Color.RoyalBlue.ToString() , (35 * 1000)); // 35 sec
                // Creates the window handle on the calling thread, which must be the one that
                // pumps messages, so later BeginInvoke calls have a target.
                IntPtr h = mWaitForm.Handle; // Handle need by BeginInvoke.
            }

            // Makes a timeout hide the shared form instead of closing it, so the same instance can
            // be shown again.
            mWaitForm.HideDontClose = true;
        }

        /// <summary>
        /// Constructors the specified module name.
        /// </summary>
        /// <param name="moduleName">Name of the module.</param>
        /// <param name="moduleLogFileName">Name of the module log file.</param>
        /// <param name="moduleConfigNodeName">Name of the module configuration node.</param>
        public static void Create(string moduleName, string moduleLogFileName, string moduleConfigNodeName)
        {
            // The names are set before getInstance because the private constructor throws when any
            // of them is null or empty.
            ModuleName = moduleName;
            ModuleLogFileName = moduleLogFileName;
            ModuleConfigNodeName = moduleConfigNodeName;

            // A second Create updates the names but does not rebuild the form or the log writer.
            if (mWaitForm == null)
            {
                getInstance();
            }
        }

        #endregion

        #region ********* Public Methods *********
        /// <summary>
        /// Starts WaitForm.
        /// </summary>
        public static void Start(bool userInterfaceAllowed = true)
        {
            // Returns before creating anything, so a call with userInterfaceAllowed false never
            // needs Create to have run.
            if (!userInterfaceAllowed)
            {
                return;
            }

            if (mWaitForm == null)
            {
                getInstance();
            }

            if (mWaitForm != null)
            {
                // Start has effect only from Stopped; a Paused screen comes back only through
                // Restore.
                if (mState == WaitScreenState.Stopped)
                {
                    // State changes before the show is queued, so a Stop right after sees Started
                    // and hides it.
                    mState = WaitScreenState.Started;
                    mWaitForm.SafeShow();
                }
            }
        }

        /// <summary>
        /// Stops WaitForm.
        /// </summary>
        public static void Stop()
        {
            if (mWaitForm != null)
            {
                // Stop acts only from Started; after Pause the state stays Paused and a later
                // Restore will still show the screen.
                if (mState == WaitScreenState.Started)
                {
                    mState = WaitScreenState.Stopped;
                    mWaitForm.SafeHide();
                }
            }
        }

        /// <summary>
        /// Pauses WaitForm.
        /// </summary>
        public static void Pause()
        {
            if (mWaitForm != null)
            {
                if (mState == WaitScreenState.Started)
                {
                    // Paused hides the form like Stop but remembers that Restore should bring it
                    // back.
                    mState = WaitScreenState.Paused;
                    mWaitForm.SafeHide();
                }
            }
        }

        /// <summary>
        /// Restore WaitForm after Pause call.
        /// </summary>
        public static void Restore()
        {
            if (mWaitForm != null)
            {
                if (mState == WaitScreenState.Paused)
                {
                    // Restore restarts the full timeout, since Show restarts the timer.
                    mWaitForm.SafeShow();
                    mState = WaitScreenState.Started;
                }
            }
        }
        #endregion
    }
}
