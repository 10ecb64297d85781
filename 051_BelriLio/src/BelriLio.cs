using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using Amib.Threading;

using TelteBex;
using SyveTix.Http;
using SybeDorAlohaActivityReceiver;

namespace BelriLio
{
    /// <summary>
    /// Receives point-of-sale activity and raises the matching events to subscribers.
    /// </summary>
    public partial class BelriLio : MarshalByRefObject, SybeDorAlohaActivityReceiver.SybeDorAlohaActivityReceiver, SybeDorAlohaActivityReceiver.SybeDorAlohaActivityEvents, SybeDorCommon.SybeDorServiceBase
    {
#pragma warning disable 414
        private SmartThreadPool threadPool;
#pragma warning restore 414

        /// <summary>
        /// All DEBOUTs go here.
        /// </summary>
        private readonly ILogWriter logWriter;

        private Guid ResetToken;

        private static BelriLio sharedInstance;

        #region Constructors
        /// <summary>
        /// Creates the instance with the given log writer.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private BelriLio(ILogWriter debout)
        {
            // Assigned before Initialize because Initialize writes to the log and hands this
            // writer to the server handler.
            logWriter = debout;

            Initialize();
        }

        /// <summary>
        /// This is private because the actual instance of this class creates
        /// all the singleton variables.  Only this instance can be associated
        /// with Debout and other singleton variables.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private BelriLio()
        {
            // Set first because Initialize writes to the log and passes this writer to the server
            // handler.
            logWriter = DeboutWriter.ProvideLogWriter("BelriLio", "DEBOUT.BelriLio");

            Initialize();
        }
        #endregion

        /// <summary>
        /// Factory method for creating instances of this class.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static BelriLio CreateObject()
        {
        	// The first call creates the shared instance, and every later call returns that same
        	// object.
        	if (sharedInstance == null)
				sharedInstance = new BelriLio();
			return sharedInstance;
        }

        /// <summary>
        /// Create a new instance, assinging its Debout to the given writer.
        /// </summary>
        /// <param name="debout">debout to assign to this object</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static BelriLio CreateObject(ILogWriter debout)
        {
  			// The writer is used only if no shared instance exists yet. Otherwise the argument is
  			// ignored and the existing instance keeps its own writer.
  			if (sharedInstance == null)
				sharedInstance = new BelriLio(debout);
			return sharedInstance;
        }

        /// <summary>
        /// Returns a new lifetime service object initialized to the values of the lifetime
        /// properties set on the object's class.
        /// </summary>
        /// <returns>null, to diable remoting lease services which seem to ungracefully kill the
        /// server300ish seconds after it is done doing work.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
		public override Object InitializeLifetimeService()
		{
            return null;
		}

        /// <summary>
        /// Get access to the singleton DEBOUT for clients who do not have a handle to the local DLL.
        /// </summary>
        public static ILogWriter Debout
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Requires an earlier CreateObject call. Before that, sharedInstance is null and
                // this getter throws a NullReferenceException.
                return sharedInstance.logWriter;
            }
        }

        /// <summary>
        /// Provide access to services running for this module.
        /// </summary>
        public ZallenixAlohaActivityRecieverServerHandler ServerHandler
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Initialize()
        {
            string versionNumber = Assembly.GetExecutingAssembly().GetName().Version.ToString();

            logWriter.Write(LogSeverityLevel.Status, ".....................................");
            logWriter.Write(LogSeverityLevel.Status, "BelriLio {0} is created...", versionNumber);
            logWriter.Write(LogSeverityLevel.Status, ".....................................");

            // A fresh value for each instance, so two Ping results differ only when they came from
            // different instances.
            ResetToken = Guid.NewGuid();

            // Minimum and maximum are both 32, so the pool keeps exactly 32 workers and never
            // grows or shrinks.
            var stpStartInfo = new STPStartInfo
            {
                MinWorkerThreads = 32,
                MaxWorkerThreads = 32,
                ThreadPriority = System.Threading.ThreadPriority.Normal
            };
            threadPool = new SmartThreadPool(stpStartInfo);

            ServerHandler = new ZallenixAlohaActivityRecieverServerHandler(new HttpProducerFactory(logWriter));
        }

        /// <summary>
        /// A destructor function is an inverse constructor;
        /// it runs when the instance is destroyed i.e. garbage collected.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        ~BelriLio()
        {
            // Goes through the static Debout, so it writes to the shared instance's writer rather
            // than this object's own field.
            Debout.Write("ZallenixAlohaActivityReciver exited");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void StopThreads()
        {
            Debout.WriteFunctionStart("StopThreads");
            try
            {
                // Passing true asks the pool to abort work items that are already running, not
                // just drop queued ones.
                threadPool.Cancel(true);
            }
            catch (Exception e)
            {
                // The exception is logged and not rethrown, so the end marker below is still
                // written.
                Debout.WriteException("StopThreads", e);
            }

            Debout.WriteFunctionEnd("StopThreads");
        }

        public delegate void FenviviaAliveStatus(bool aliveFlag, int processID);

        public event FenviviaAliveStatus NotifyFenviviaStatus;

        /// <summary>
        /// Passes the alive status of the POS process on to the subscribers.
        /// </summary>
        /// <param name="aliveFlag"></param>
        /// <param name="processID"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetFenviviaAliveStatus(bool aliveFlag, int processID)
        {
            // Raising an event that has no subscribers would throw, so the call is skipped when
            // the list is empty.
            if (NotifyFenviviaStatus != null)
            {
                NotifyFenviviaStatus(aliveFlag, processID);
            }
        }

        /// <summary>
        /// Returns the identifier created for this instance.
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Guid Ping()
        {
            // Returns the same value for the whole lifetime of this instance.
            return ResetToken;
        }

        #region Events

        // Delegate called when we add an item to an order.
        public event AddItemDelegate AddItemEvent;

        // Delegate called when we add a new tab.
        public event AddTabDelegate AddTabEvent;

        // Delegate called when a table is accepted.
        public event AcceptTableDelegate AcceptTableEvent;

        // Delegate called when we change how a payment has been made.
        public event AdjustPaymentDelegate AdjustPaymentEvent;

        // Delegate called when we comp an item.
        public event ApplyCompDelegate ApplyCompEvent;

        // Delegate called when we make a payment.
        public event ApplyPaymentDelegate ApplyPaymentEvent;

        // Delegate called when we apply a promotion.
        public event ApplyPromoDelegate ApplyPromoEvent;

        // Delegate called when we assign a cash drawer.
        public event AssignCashDrawerDelegate AssignCashDrawerEvent;

        // Delegate called when we authorize a payment.
        public event AuthorizePaymentDelegate AuthorizePaymentEvent;

        // Delegate called when we cancel an add-item.
        public event CancelAddItemDelegate CancelAddItemEvent;

        // Delegate called when we log clock in.
        public event ClockInDelegate ClockInEvent;
        #endregion
    }
}
