using System;
using System.IO;
using System.Threading;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Resources;
using System.Collections.Generic;

using TelteBex;
using SybeDorCommon;
using SybeDorServiceProxy;
using DaltaDex;

namespace ObdaTra
{
    [ZallenixRemoteSingletonAttribute("DaltaDex.ILoyaltyRequestProcessor.rem", "ZallenixBraretecLoyalty, ZallenixFenriMexLoyalty, ZallenixGenericLoyalty")]
    public class LoyaltyRequestProcessor : MarshalByRefObject, ILoyaltyRequestProcessor, SybeDorServiceBase, IDisposable
    {
        #region Fields

        private ICommunicationHandler commHandler = null;
        /// <summary>
        /// Guards commHandler. Connect, CloseConnections and HandleRequest all take this lock, so
        /// only one request reaches the provider at a time.
        /// </summary>
        private object lockObject = new object();
        /// <summary>
        /// Fixed for the life of this instance. Ping returns it, so a changed value means the
        /// caller has reached a different instance.
        /// </summary>
        private Guid guid = Guid.NewGuid();
        #endregion

        #region Singleton Class Methods
        /// <summary>
        /// Constructor for the LoyaltyRequestProcessor class.
        /// </summary>
        private LoyaltyRequestProcessor()
        {
        }

        /// <summary>
        /// Finalizer, releases only unmanaged resources.
        /// </summary>
        ~LoyaltyRequestProcessor()
        {
            this.Dispose(false);
        }

        #region Properties & Members
        /// <summary>
        /// Read only Disposed state property
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Called by the .NET Framework, from atgservice.exe.config, <service element..
        /// </summary>
        /// <returns></returns>
        public static LoyaltyRequestProcessor CreateObject()
        {
            LoyaltyRequestProcessor result = null;

            // && binds tighter than ||. The singleton is returned when a callback reports an
            // inactive license, or when the features contain "braretec" or "fenrimex". In every
            // other case the result is null.
            SybeDorPlugInLicenseCallback licenseCallback = ZallenixLoyaltyLicense.LicenseObject;

            // Feature to hint loading. Any License is good...
            if (licenseCallback != null && !licenseCallback.IsLicenseActive() || LicenseUtils.Contains(licenseCallback.GetFeatures(), new string[] { "braretec", "fenrimex" }))
            {
                result = Singleton.Value;
            }

            return result;
        }

        /// <summary>
        /// A property to provide access to the Singleton for this class.
        /// </summary>
        private class Singleton
        {
            // Explicit static constructor to tell C# compiler
            // not to mark type as beforefieldinit
            static Singleton()
            {
            }

            /// <summary>
            /// The CLR builds this once, thread-safely, on first access to Singleton. The empty
            /// static constructor stops it from being built any earlier.
            /// </summary>
            internal static readonly LoyaltyRequestProcessor Value = new LoyaltyRequestProcessor();
        }

        #endregion //Properties & Members



        #endregion //Singleton Class Methods

        #region SybeDorCommon.SybeDorServiceBase Members


        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public override object InitializeLifetimeService()
        {
            // no lease lifetime service for singleton.
            return null;
        }

        /// <summary>
        /// Performs all cleanup.
        /// </summary>
        /// <param name="disposing"></param>
        protected void Dispose(bool disposing)
        {
            // Always unmanaged resources, always safe to reconfigure.
            if (!this.IsDisposed)
            {
                // Managed resources, not safe to reconfigure if not disposing i.e. from destructor
                if (disposing)
                {
                    if (commHandler != null)
                    {
                        commHandler.Dispose();
                        // Cleared so that a second Dispose has nothing left to release.
                        commHandler = null;
                    }
                }

                // Always last to ensure everything above worked.
                this.IsDisposed = true;
            }
        }

        /// <summary>
        /// Called to cleanup. Always calls the overload with disposing = true.
        /// </summary>
        public void Dispose()
        {
            // Call private implementation to manage resources.
            this.Dispose(true);

            // OK, mostly the reason it is here, and above so that it is done before GC.Suppress..
            GC.SuppressFinalize(this);
        }

        #endregion

        #region ILoyaltyRequestProcessor Members

        /// <summary>
        /// Called by the Service Proxy to verify the object is still connected
        /// </summary>
        public Guid Ping()
        {
            return this.guid;
        }


        /// <summary>
        /// Called by the Service Proxy and HandleRequest method to connect to a remote loyalty service.
        /// </summary>
        /// <param name="timeout">Optional timeout in milliseconds</param>
        public bool Connect(string providerName, int timeout = Timeout.Infinite)
        {
            global::ObdaTra.LoyaltyLog.Writer.WriteFunctionStart((int)LogSeverityLevel.Error, "Connect", providerName, timeout);
            bool result = false;
            try
            {
                global::ObdaTra.LoyaltyLog.Writer.Write((int)LogSeverityLevel.Debug, "Before lockObject Connect");
                lock (this.lockObject)
                {
                    global::ObdaTra.LoyaltyLog.Writer.Write((int)LogSeverityLevel.Debug, "Begin lockObject Connect");

                    // A handler is only created and connected when none is held. CloseConnections
                    // clears it, so the next Connect or HandleRequest creates a new one.
                    if (this.commHandler == null)
                    {
                        // Dynamic loading with reflection.
                        this.commHandler = CommunicationHandlerFactory.Create(providerName);

                        // This makes the call to the external loyalty processor.
                        result = this.commHandler.Connect(providerName, timeout);

                        global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.Debug, "LoyaltyRequestProcessor Connect returned");
                    }
                    global::ObdaTra.LoyaltyLog.Writer.Write((int)LogSeverityLevel.Debug, "End lockObject Connect");
                }

                global::ObdaTra.LoyaltyLog.Writer.Write((int)LogSeverityLevel.Debug, "After lockObject Connect");
            }
            catch (Exception ex)
            {
                // Any failure, including one from the factory, is logged and reported as false
                // instead of being thrown.
                global::ObdaTra.LoyaltyLog.Writer.WriteException("LoyaltyRequestProcessor.Connect", ex);
            }
            return global::ObdaTra.LoyaltyLog.Writer.WriteFunctionReturning((int)LogSeverityLevel.Error, "Connect", result);
        }

        /// <summary>
        /// Called by the PosAutomation or AutomtionTester.
        /// </summary>
        public bool CloseConnections()
        {
            global::ObdaTra.LoyaltyLog.Writer.WriteFunctionStart((int)LogSeverityLevel.Error, "CloseConnections");
            bool result = false;

            global::ObdaTra.LoyaltyLog.Writer.Write((int)LogSeverityLevel.Debug, "Before lockObject CloseConnections");
            lock (this.lockObject)
            {
                global::ObdaTra.LoyaltyLog.Writer.Write((int)LogSeverityLevel.Debug, "Begin lockObject CloseConnections");

                if (this.commHandler != null)
                {
                    result = this.commHandler.Disconnect();
                    // Cleared even when Disconnect returns false, so the next call starts with a
                    // new handler.
                    this.commHandler = null;
                }
                global::ObdaTra.LoyaltyLog.Writer.Write((int)LogSeverityLevel.Debug, "End lockObject CloseConnections");
            }
            global::ObdaTra.LoyaltyLog.Writer.Write((int)LogSeverityLevel.Debug, "After lockObject CloseConnections");
        
            return global::ObdaTra.LoyaltyLog.Writer.WriteFunctionReturning((int)LogSeverityLevel.Error, "CloseConnections", result);
        }

        /// <summary>
        /// Called by the PosAutomation Aloha V14 feature
        /// </summary>
        /// <param name="messageLoyalty"></param>
        /// <returns></returns>
        public HandleRequestResult HandleRequest(string providerName, string messageLoyalty)
        {
            global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.Debug, "HandleRequest: message = {0}", messageLoyalty);
            HandleRequestResult requestResult = new HandleRequestResult();
            global::ObdaTra.LoyaltyLog.Writer.Write((int)LogSeverityLevel.Debug, "Before lockObject HandleRequest");
            lock (this.lockObject)
            {
                global::ObdaTra.LoyaltyLog.Writer.Write((int)LogSeverityLevel.Debug, "Begin lockObject HandleRequest");
                LoyaltyRequest handler = new LoyaltyRequest(messageLoyalty);

                global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.Debug, "Begin HandleRequest");

                try
                {
                    // Connects on first use and waits without a time limit.
                    if (this.commHandler == null)
                    {
                        // Dynamic loading with reflection.
                        this.commHandler = CommunicationHandlerFactory.Create(providerName);

                        // This makes the call to the external loyalty processor.
                        int timeout = Timeout.Infinite;
                        bool connectedOk = this.commHandler.Connect(providerName, timeout);

                        global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.Debug, "HandleRequest Connect returned");
                        if (!connectedOk)
                        {
                            requestResult.Message = BuildErrorResponse("<ResponseText>HandleRequest Connect returned Error.</ResponseText>");
                            requestResult.WasHandled = false;

                            return requestResult;
                        }
                    }

                    // Transform also sets the MessageType and TransactionID that
                    // BuildErrorResponse reads below.
                    var loyaltyRequest = handler.Transform();

                    if (this.commHandler != null)
                    {
                        string response = "";
                        string errorMsg;

                        if (this.commHandler.SendReceive(loyaltyRequest, ref response, out errorMsg))
                        {
                            // Drops the first eight characters of the reply, the same length as
                            // the transaction ID prefix added to the request. A reply shorter than
                            // eight characters throws, and the catch below handles it.
                            requestResult.Message = response.Remove(0, 8);
                            requestResult.WasHandled = true;
                        }
                        else
                        {
                            requestResult.Message = BuildErrorResponse("<ResponseText>" + errorMsg + "</ResponseText>");
                            requestResult.WasHandled = false;
                        }
                    }
                }
                catch (Exception e)
                {
                    // Any exception, including unreadable input from Transform, gets this generic
                    // reply. The details only go to the log.
                    requestResult.Message = BuildErrorResponse("<ResponseText>Loyalty processor is not available at this time</ResponseText>");
                    requestResult.WasHandled = false;
                    global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.Error, string.Format("{0}\n{1}\n", e.Message, e.StackTrace));
                }
                global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.Debug, "Message sent to Client ");
                global::ObdaTra.LoyaltyLog.Writer.Write((int)LogSeverityLevel.Debug, "End lockObject HandleRequest");
            }
            global::ObdaTra.LoyaltyLog.Writer.Write((int)LogSeverityLevel.Debug, "After lockObject HandleRequest");
			return requestResult;
        }
        #endregion

        /// <summary>
        /// Wraps the text in an element named after the current MessageType. With VoidLoyalty,
        /// "&lt;ResponseText&gt;x&lt;/ResponseText&gt;" becomes
        /// "&lt;Response&gt;&lt;VoidLoyalty&gt;&lt;ResponseText&gt;x&lt;/ResponseText&gt;&lt;/VoidLoyalty&gt;&lt;/Response&gt;".
        /// FilterAccount replies also get an AccountStatus element.
        /// </summary>
        public string BuildErrorResponse(string responseMsg)
        {
            if (LoyaltyRequestMessageHandler.MessageType == LoyaltyRequestType.FilterAccount)
                responseMsg += "<AccountStatus>Not Known</AccountStatus>";

            string responseTagName = System.Enum.GetName(typeof(LoyaltyRequestType), LoyaltyRequestMessageHandler.MessageType);

            return string.Format("<Response><{0}>{1}</{0}></Response>", responseTagName, responseMsg);
        }

        /// <summary>
        /// Overwrites the same file on every call. It writes at most 10000 characters and keeps
        /// only the low byte of each one.
        /// </summary>
        public void DebugOutputTXT(string stringin)
        {
            string savepath = @"c:\bootdrv\Aloha\GMMS";
            string subPath = Path.Combine(savepath, @"mySubDir");
            System.IO.Directory.CreateDirectory(subPath);
            string fileName = @"requeststring.txt";
            subPath = Path.Combine(subPath, fileName);

            using (FileStream fs = File.Create(subPath))
            {
                int count = Math.Min(stringin.Length, 10000);
                for (int i = 0; i < count; i++)
                {
                    Byte info = (Byte)stringin[i];
                    fs.WriteByte(info);
                }
            }
        }
    }
}
