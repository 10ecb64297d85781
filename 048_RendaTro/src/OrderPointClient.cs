/*
 * Adapts an Order-Point REST server handler to the IClient interface. Connect marks the client
 * connected when a handler is present. SendObject maps the four order message keys onto the
 * handler's StartOrder, EndOrder, UpdateOrder and CancelOrder calls, passing the stored host
 * address. The handler, connected flag and log writer are static, so all instances share them and
 * the most recently constructed instance picks the handler. ATODatabusMessage reads three
 * attributes off an XML document's root element and caches each one on first access.
 */
using System;
using TelteBex;

namespace RendaTro
{
    /// <summary>
    /// RootName throws if the document has no root element. The attribute properties catch that
    /// case and return null.
    /// </summary>
    internal class ATODatabusMessage
    {
        private readonly System.Xml.XmlDocument _Xml;

        public ATODatabusMessage(System.Xml.XmlDocument xml)
        {
            _Xml = xml;
        }

        public string RootName { get { return _Xml.DocumentElement.LocalName; } }

        /// <summary>
        /// Each attribute has a found flag and a cached value. Once the flag is set, later reads
        /// return the cache without touching the XML, so changes made to the document after the
        /// first read are not seen.
        /// </summary>
        private bool _CheckId_Found = false;
        private int? _CheckId = null;
        public int? CheckId { get { return GetIntAttribute("AlohaCheckId", ref _CheckId_Found, ref _CheckId); } }

        private bool _RefId_Found = false;
        private int? _RefId = null;
        public int? RefId { get { return GetIntAttribute("ReferenceId", ref _RefId_Found, ref _RefId); } }

        private bool _CheckInSummary_Found = false;
        private string _CheckInSummary = null;
        public string CheckInSummary { get { return GetStringAttribute("CheckInSummary", ref _CheckInSummary_Found, ref _CheckInSummary); } }

        /// <summary>
        /// Marks the attribute as found before parsing, so a missing attribute or unparsable text
        /// is cached as null and never retried. A missing attribute leaves id null, and the Value
        /// access throws into the catch. Text such as "12a" fails TryParse and yields null, while
        /// "42" yields 42.
        /// </summary>
        private int? GetIntAttribute(string attributeName, ref bool found, ref int? value)
        {
            if (found)
            return value;
            
            found = true;

            try
            {
                var id = _Xml.DocumentElement.Attributes[attributeName];
                int tmp;
                if (Int32.TryParse(id.Value, out tmp)) value = tmp;
                return value;
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Uses the same caching as GetIntAttribute but does no parsing. A missing attribute throws
        /// inside the try, the empty catch swallows it, and the cached null is returned.
        /// </summary>
        private string GetStringAttribute(string attributeName, ref bool found, ref string value)
        {
            if (found)
                return value;
            
            found = true;
            
            try
            {
                var id = _Xml.DocumentElement.Attributes[attributeName];
                value = id.Value;
            }
            catch
            { }
            return value;
        }
    }

    public sealed class OrderPointClient : IClient
    {
        /// <summary>
        /// Static, so constructing any OrderPointClient replaces the handler seen by every instance
        /// and by HasRestServer.
        /// </summary>
        internal static ZallenixOrderPointServerHandler RestServerHandler = null;
        internal bool HasRestServer
        {
            get { return RestServerHandler != null; }
        }

        /// <summary>
        /// The connection is only a flag and nothing is opened. Connected reflects the last Connect
        /// or Close call made on any instance.
        /// </summary>
        internal static bool ConnectedState = false;

        private static ILogWriter _debout = null;
        internal static ILogWriter Debout { get { return _debout; } set { _debout = value;} }

        public OrderPointClient(ZallenixOrderPointServerHandler restServerHandler, string hostAddress, ILogWriter debout)
        {
            RestServerHandler = restServerHandler;
            HostAddress = hostAddress;
            Debout = debout;
        }


        public string HostAddress { get; private set; }
        
        public bool Connected 
        { 
            get { return ConnectedState; }
        }


        /// <summary>
        /// Succeeds exactly when a handler is set. With no handler it logs an error and leaves the
        /// shared flag false.
        /// </summary>
        public bool Connect()
        {
            ConnectedState = HasRestServer;

            if (!HasRestServer)
            {
                Debout.Write(LogSeverityLevel.ZALLENIX_WARNING_ERROR,
                             "OrderPointClient.Connect: REST Server handler is missing : no connection can be established");
            }

            return ConnectedState;
        }

        /// <summary>
        /// Clearing the shared flag makes SendObject on every instance return false until Connect
        /// is called again.
        /// </summary>
        public void Close()
        {
            ConnectedState = false;
        }

        /// <summary>
        /// Logs a warning and runs Connect again, so the outcome depends only on whether a handler
        /// is present.
        /// </summary>
        public bool Reconnect()
        {
            Debout.Write(LogSeverityLevel.ZALLENIX_WARNING_WARNING,
                "OrderPointClient.Reconnect: This should not have been called, because the connected state of the Order Point Client is artificial and reconnection should only occur if the connections was lost.");
            return Connect();
        }
        
        /// <summary>
        /// Returns true only when connected, the key is one of the four known ones, and the handler
        /// call did not throw. A disconnected client returns false with only the entry and exit
        /// logs. An unknown key logs an error. A handler exception is logged and swallowed. data is
        /// passed to the handler as given.
        /// </summary>
        public bool SendObject(string messageType, object data)
        {
            Debout.WriteFunctionStart(3, "OrderPointClient.SendObject", new object[] { messageType });
            bool result = false;
            try
            {
                if (ConnectedState)
                {
                    // Keys must match the strings DisplayBoard sends, case included. Any other key
                    // falls to default.
                    switch (messageType)
                    {
                        case "StartOrder":
                            {
                                RestServerHandler.StartOrder(HostAddress, data);
                                result = true;
                                break;
                            }
                        case "EndOrder":
                            {
                                RestServerHandler.EndOrder(HostAddress, data);
                                result = true;
                                break;
                            }
                        case "UpdateOrder":
                            {
                                RestServerHandler.UpdateOrder(HostAddress, data);
                                result = true;
                                break;
                            }
                        case "CancelOrder":
                            {
                                RestServerHandler.CancelOrder(HostAddress, data);
                                result = true;
                                break;
                            }
                        default:
                            {
                                Debout.Write(LogSeverityLevel.ZALLENIX_WARNING_ERROR, "OrderPointClient.SendObject() : Unknown message type \"{0}\"", new object[] { messageType });
                                break;
                            }
                    }
                }
            }
            catch (Exception ex)
            { Debout.WriteException("OrderPointClient.SendObject(string messageType, object data)", ex); }
            finally { Debout.WriteFunctionReturning<bool>(3, "OrderPointClient.SendObject", result); }
            return result;
        }

        #region Not Used by Order Point Socket Code
        // These properties are made available but will never be used
        public int PortNumber { get; private set; }
        /// <summary>
        /// These timeout and delay values are stored only for the interface; nothing in this class
        /// reads them.
        /// </summary>
        public int CloseDelay { get; set; }
        public int SendTimeout { get; set; }
        public int ReceiveTimeout { get; set; }

        #region Serial Port methods - these are not supported for a socket connection
        // These methods will never be called in this class, use to maintain compatible with the IClient Interface
        private void LogNotSpportedError(string CallerName)
        {
            Debout.Write(LogSeverityLevel.ZALLENIX_WARNING_WARNING,
                           "RendaTro.OrderPointClient." + CallerName + " method is not support by Order Point");
        }
        public bool Write(byte[] data)
        {
            LogNotSpportedError("Write");
            return false;
        }

        public bool WriteByte(byte value)
        {
            LogNotSpportedError("WriteByte");
            return false;
        }

        /// <summary>
        /// The out string is set to String.Empty and the count to zero, so interface callers still
        /// get defined values.
        /// </summary>
        public int Read(out string strBuffer)
        {
            LogNotSpportedError("Read");
            strBuffer = String.Empty;
            return 0;
        }

        public int ReadByte()
        {
            LogNotSpportedError("ReadByte");
            return 0;
        }

        public int FlushReceiveBuffer()
        {
            LogNotSpportedError("FlushReceiveBuffer");
            return 0;
        }

        public bool SendReceive(byte[] data, out string outString)
        {
            LogNotSpportedError("SendReceive");
            outString = String.Empty;
            return false;
        }

        public bool SendReceive(byte[] data, byte successByte)
        {
            LogNotSpportedError("SendReceive");
            return false;
        }

        #endregion
        #endregion
    }
}
