/*
 * Keeps one shared, process-wide view of whether the remoting server answers, and raises
 * RemoteConnectionChanged when that view changes. Callers set Debout, then call BeginConnecting,
 * which starts a single background thread running RemotingConnThread. On each pass the thread asks
 * TestRemotingConnection whether the server's eFreq transaction map can be fetched, stores the
 * answer in mReady, and raises AVAILABLE or NOT_AVAILABLE only when it differs from mLastReady. It
 * then waits the online or offline sleep time before the next pass. Quit sets a flag that the loop
 * and its wait observe, and ProcessRemotingServerConnDown lets outside code force the down state
 * between polls.
 */
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using DaltaDex;
using TelteBex;
using System.Threading;
using AtgConnect;

namespace BraviRel
{
#region RemotingInterfaceConnStatusSingleton Class

    public class RemotingInterfaceConnStatusSingleton
    {
        /// <summary>
        /// Declared volatile so the unlocked null check in Instance sees a fully constructed object
        /// published by another thread.
        /// </summary>
        private static volatile RemotingInterfaceConnStatusSingleton instance;
        private static object syncRoot = new Object();

		private TelteBex.ILogWriter mDebout = null;
		public event RemoteConnectionStatusDelegate RemoteConnectionChanged;
		/// <summary>
		/// mReady holds the latest poll result returned by IsReady, while mLastReady holds the
		/// state last reported through the event; a difference between them is what triggers an
		/// event.
		/// </summary>
		private bool mReady = false;
		private bool mLastReady = false;
		/// <summary>
		/// Set by Quit and read at the top of each loop pass; it is also passed by ref to the wait
		/// helper so a wait can observe it.
		/// </summary>
		private bool mQuitConnecting = false;
        /// <summary>
        /// Nothing here clears this flag, so once a thread has been started, later BeginConnecting
        /// calls, including any after Quit, start no new thread.
        /// </summary>
        private bool mIsConnecting = false;
        /// <summary>
        /// Both waits default to 30000; the loop picks the offline wait after a failed check and
        /// the online wait after a successful one.
        /// </summary>
        private int mOfflineSleepTime = 30000;
        private int mOnlineSleepTime = 30000;

        #region Properties
        /// <summary>
        /// Gets/Sets the sleep time for the connection thread when the server is offline
        /// </summary>
        public int OfflineSleepTime
        {
            get { return mOfflineSleepTime; }
            set { mOfflineSleepTime = value; }
        }
        /// <summary>
        /// Gets/Sets the sleep time for the connection thread when the server is online
        /// </summary>
        public int OnlineSleepTime
        {
            get { return mOnlineSleepTime; }
            set { mOnlineSleepTime = value; }
        }
        #endregion

        #region public method
        /// <summary>
        /// Only raises the flag and does not wait for the thread: the loop stops at its next
        /// top-of-loop check, or earlier if the wait helper returns false.
        /// </summary>
        public void Quit()
        {
            mQuitConnecting = true;
        }

        #endregion

        #region Constructor
        private RemotingInterfaceConnStatusSingleton() 
        {
            mReady = false;
            mLastReady = false;
            mIsConnecting = false;
        }
        #endregion

        #region Singleton methods
        public static RemotingInterfaceConnStatusSingleton Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        // Checked again inside the lock because another thread may have created
                        // the instance between the outer check and acquiring the lock.
                        if (instance == null)
                            instance = new RemotingInterfaceConnStatusSingleton();
                    }
                }

                return instance;
            }
        }
        #endregion
		
		#region publics
		/// <summary>
        /// Gets/Sets the ILogWriter debug object
		/// </summary>
		public ILogWriter Debout
		{
			// Write-only; it must be set before BeginConnecting, which throws when it is still
			// null.
			set
			{
				mDebout = value;
			}
		}

		/// <summary>
		/// Test to see if the server is reach able
		/// </summary>
        public bool IsReady()
		{
			return mReady;
		}

		/// <summary>
		/// mLastReady is cleared as well, so the polling loop raises AVAILABLE again on the next
		/// successful check.
		/// </summary>
		public void ProcessRemotingServerConnDown()
        {
            mReady = false;
            mLastReady = false;
            // Raised on every call, even if the state was already down, unlike the polling loop,
            // which raises events only on a change.
            RemoteConnectionChangedEventArgs eventArgs = new RemoteConnectionChangedEventArgs(RemotingServerStatusType.NOT_AVAILABLE);
            OnRemoteConnectionChanged(eventArgs);
        }

		/// <summary>
		/// Handlers run synchronously on the raising thread: the polling thread for loop changes,
		/// or the caller's thread for ProcessRemotingServerConnDown.
		/// </summary>
		protected virtual void OnRemoteConnectionChanged(RemoteConnectionChangedEventArgs e)
		{
			if (RemoteConnectionChanged != null)
			{
				RemoteConnectionChanged(this, e);
			}
		}
		#endregion

		#region privates
		/// <summary>
		/// Starts the thread that will attempt to connect to the server.  The connection value will be periodically checked and events will be fired to tell
		/// client objects to create/dispose remoting objects
		/// </summary>
		public void BeginConnecting()
		{
            // Returns quietly when IsLiveEfreq is false, before the Debout check, so no exception
            // is thrown in that case and no thread is started.
            if (!AlohaActivityHandler.IsLiveEfreq)
                return;
			//Throw exceptions if parameters are invalid
			if (mDebout == null)
			{
				throw new Exception("Problems found with the RemotingInterfaceConnStatusSingleton class... debout is not setup");
			}

			if (mDebout != null) mDebout.Write(LogSeverityLevel.INFO, "Creating a thread to connect to the server ThreadName: {0} ManagedThreadId: {1}",
									Thread.CurrentThread.Name,
									Thread.CurrentThread.ManagedThreadId.ToString());
			// Only the first call that reaches this point starts the thread; later calls just
			// write the log line above.
			if (!mIsConnecting)
			{
				mIsConnecting = true;
				System.Threading.ThreadStart threadStart = new System.Threading.ThreadStart(RemotingConnThread);
				System.Threading.Thread connectionThread = new System.Threading.Thread(threadStart);
				connectionThread.Start();

			}
		}
		#endregion

        #region privates
        private bool TestRemotingConnection()
		{
            try
            {

                // A fresh RemoteInterfaces is built for every test, so no remoting object is kept
                // between polls.
                RemoteInterfaces remoteIf = new RemoteInterfaces(mDebout);
                string serverName = RemotingHelper.GetServerName(mDebout);
                if (string.IsNullOrEmpty(serverName))
                {
                    if (mDebout != null) mDebout.Write("RemotingInterfaceConnStatus.TestRemotingConnection ServerName is null");
                    // Caught by the catch below, so a missing server name is logged and reported
                    // as not reachable.
                    throw new Exception("Problems found with the AlohaTransactionGateway.cfg file... ServerName is null");
                }
                // A null map counts as unreachable, and an exception from this call also ends in
                // the catch and returns false.
                if (remoteIf.GetEFreqTransactionMap() == null)
                {
                    return false;
                }
                else
                {
                    return true;
                }
               
            }
            catch (Exception ex)
            {
                mDebout.WriteException("TestRemotingConnection",ex);
                return false;
            }
        }

		private void RemotingConnThread()
        {
            if (!AlohaActivityHandler.IsLiveEfreq)
                return;
            Thread.CurrentThread.Name = "Connection Status ";
            // Each pass checks for quit, logs the current state, tests the server, updates mReady
            // and mLastReady, then waits.
            while (true)
            {
                if (mQuitConnecting)
                {
                    mDebout.Write("RemoteInerfaceConnStatus.ConnectionThread Received a quit message");					
                    break;
                }
                if (mDebout != null)
                {
                    String thrdValue = String.Format("Connection value is: {0} ManagedThreadId: {1}", 
                                                        mReady.ToString(),
                                                        Thread.CurrentThread.ManagedThreadId.ToString());
                    mDebout.WriteCustom("Connectivity", thrdValue);
                }
                try
                {
                    string serverName = RemotingHelper.GetServerName(mDebout);

                    if (string.IsNullOrEmpty(serverName))
                    {
                        if (mDebout != null) mDebout.WriteCustom("Connectivity", "RemotingInterfaceConnStatus.BeginConnecting ServerName is null");
                        // Caught by the catch at the end of the loop, which logs the error; the
                        // loop then starts its next pass without either wait.
                        throw new Exception("Problems found with the AlohaTransactionGateway.cfg file... ServerName is null");
                    }

                    if (TestRemotingConnection())
                    {
                        mReady = true;
                        if (mDebout != null)
                        {
                            mDebout.WriteCustom("Connectivity", "Connected to RemotingInterfaceConnStatus Ready={0}", mReady);
                        }
                        // Example: on the first success both flags were false, so AVAILABLE is
                        // raised and mLastReady becomes true; later successes raise nothing until
                        // a failure or ProcessRemotingServerConnDown clears mLastReady.
                        if (mLastReady != mReady)
                        {
                            RemoteConnectionChangedEventArgs eventArgs = new RemoteConnectionChangedEventArgs(RemotingServerStatusType.AVAILABLE);
                            OnRemoteConnectionChanged(eventArgs);
                            mLastReady = mReady;
                        }
                        //Sleep between each connection check
                        if (!Utils.WaitForDuration(this.mOnlineSleepTime, ref this.mQuitConnecting))
                        {
                            break;
                        }

                    }
                    else
                    {
                        mReady = false;
                        if (mDebout != null) mDebout.Write(3, LogSeverityLevel.INFO,
                            "Monitoring has lost connection to RemotingInterfaceConnStatus");
                        // Example: both flags start false, so failures before any success raise no
                        // event; NOT_AVAILABLE comes from here only after a previous success.
                        if (mLastReady != mReady)
                        {
                            RemoteConnectionChangedEventArgs eventArgs = new RemoteConnectionChangedEventArgs(RemotingServerStatusType.NOT_AVAILABLE);
                            OnRemoteConnectionChanged(eventArgs);
                            mLastReady = mReady;
                        }
                        //Sleep between each connection attempt
                        if (!Utils.WaitForDuration(this.mOfflineSleepTime, ref this.mQuitConnecting))
                        {
                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    if (mDebout != null)
                    {
                        mDebout.WriteException("RemotingInterfaceConnStatus.BeginConnecting", ex);
                    }
                }
            }
        }
        #endregion

    }

#endregion
}
