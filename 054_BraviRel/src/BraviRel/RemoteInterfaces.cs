/*
 * Hands out proxies to remote loyalty and transaction services on port 8899, caching each one in a
 * field and reusing it while it still answers. The transaction, dynamic comp and enterprise
 * loyalty getters connect through the shared TwoWaysClientTerminal, while the others build a URI
 * from RemotingHelper and call Activator.GetObject. Each getter returns null when no server is
 * configured or when connecting or pinging fails, logging exceptions on the way, so callers must
 * check for null. The finalizer disconnects the shared client.
 */
namespace BraviRel
{
    using System;
    using System.Runtime.InteropServices;
    using System.Threading;

    using TelteBex;
    using SybeDorCommon;

    using DaltaDex;

    [ComVisible(false)]
    public class RemoteInterfaces
    {
        private readonly ILogWriter _logger;
        private TwoWaysClientTerminal _client;
        private IeFreqTransaction _eFreqTransaction;
        private ILoyaltySession _loyaltySession;
        private IeFreqTransactionMap _eFreqTransactionMap;
        private IeFreqFOHActivity _eFreqFOHActivity;
        private IDynamicCompInterface _dynamicCompInterface;
        private DaltaDex.eFreq.EnterpriseLoyalty.IEnterpriseLoyalty _enterprise;

        /// <summary>
        /// Static, so one mutex is shared by every instance and thread that calls
        /// GetNewEFreqTransactionObject.
        /// </summary>
        public static Mutex mutexRI = new Mutex();

        public RemoteInterfaces(ILogWriter logger)
        {
            _logger = logger;
            // Created once per instance and reused for every Connect-based getter, so all their
            // proxies share this client.
            _client = new TwoWaysClientTerminal();
        }

        /// <summary>
        /// Runs on the finalizer thread when the instance is collected and disconnects the client
        /// that all Connect-based proxies use.
        /// </summary>
        ~RemoteInterfaces() 
        {
            _client.Disconnect();
        }

        public IeFreqTransaction GetNewEFreqTransactionObject()
        {
            try
            {
                // The wait sits inside the try so that the finally block releases the mutex on
                // every exit path, including the early null return below.
                mutexRI.WaitOne();
                // check if the remoting is ok, check for errors, we don't want those ping exceptions in the log
                if (_eFreqTransaction != null)
                {
                    // The cached proxy is pinged on each call, and a failure clears it so the
                    // block below reconnects within the same call.
                    try
                    {
                        _eFreqTransaction.Ping();
                        _logger.Write(LogSeverityLevel.Arbitrary_5, "Pong!");
                    }
                    catch (Exception)
                    {
                        _logger.Write("*** RemoteInterfaces setting _eFreqTransaction to null (Offline)");
                        _eFreqTransaction = null;
                    }
                }

                if (_eFreqTransaction == null)
                {
                    var serverName = AtgSettings.Instance.OriginalBohServerName;
                    // Returning here still runs the finally block, so the mutex is released.
                    if (string.IsNullOrEmpty(serverName)) return null;

                    _eFreqTransaction = _client.Connect<IeFreqTransaction>(serverName, 8899, "DaltaDex.IeFreqTransaction.rem", "remoting-tcp");
                    // A newly connected proxy that fails its first Ping is dropped without being
                    // logged, and the method returns null.
                    try
                    {
                        _eFreqTransaction.Ping();
                        _logger.Write(LogSeverityLevel.Arbitrary_5, "Pong!!!");
                    }
                    catch (Exception)
                    {
                        _eFreqTransaction = null;
                    }
                }
            }
            catch (Exception e)
            {
                _logger.WriteException("GetNewEFreqTransactionObject exception : ", e);
                
                // Clearing the field here makes the next call reconnect rather than reuse a proxy
                // that has failed.
                _eFreqTransaction = null;
            }
            finally 
            {
                mutexRI.ReleaseMutex();
            }
            return _eFreqTransaction;
        }

        public IeFreqTransactionMap  GetEFreqTransactionMap()
        {
            try
            {
                // check if the remoting is ok, check for errors, we don't want those ping exceptions in the log
                if (_eFreqTransactionMap != null)
                {
                    try
                    {
                        _eFreqTransactionMap.Ping();
                    }
                    catch (Exception)
                    {
                        _logger.Write("GetEFreqTransactionMap Ping threw. Nullifying _eFreqTransactionMap");
                        _eFreqTransactionMap = null;
                    }
                }
                
                if(_eFreqTransactionMap==null)
                {
                    // Unlike the transaction getter, the host comes from
                    // RemotingHelper.GetServerUri rather than from AtgSettings.
                    var url = RemotingHelper.GetServerUri(_logger);
                    if (string.IsNullOrEmpty(url))
                        return null;
                    
                    var instance = Activator.GetObject(typeof(IeFreqTransactionMap),
                                                       url + ":8899/" + "DaltaDex.IeFreqTransactionMap.rem");
                    
                    // If the object is not an IeFreqTransactionMap, the as cast yields null, the
                    // Ping below throws, and the field stays null.
                    _eFreqTransactionMap = instance as IeFreqTransactionMap;
                    try
                    {
                        _eFreqTransactionMap.Ping();
                    }
                    catch (Exception)
                    {
                        _eFreqTransactionMap = null;
                    }
                }
                return _eFreqTransactionMap;
            }
            catch (Exception e)
            {
                _logger.WriteException("GetEFreqTransactionMap exception : ", e);
                _eFreqTransactionMap = null;
            }
            return _eFreqTransactionMap;
        }

        public ILoyaltySession GetLoyaltySession()
        {
            try
            {
                // Once cached, this proxy is returned without a Ping, so a dead connection is only
                // found by the caller's own calls.
                if (_loyaltySession == null)
                {
                    var url = RemotingHelper.GetServerUri(_logger);
                    if (string.IsNullOrEmpty(url))
                        return null;
                    var instance = Activator.GetObject(typeof(ILoyaltySession),
                                                       url + ":8899/" + "DaltaDex.ILoyaltySession.rem");
                    _loyaltySession = instance as ILoyaltySession;
                    // This Ping is the check on a new proxy, and a failure goes to the outer
                    // catch, which logs it, clears the field and returns null.
                    _loyaltySession.Ping();
                }
                return _loyaltySession;
            }
            catch (Exception e)
            {
                _logger.WriteException("GetLoyaltySession() exception :", e);
                _loyaltySession = null;
            }
            return null;
        }

        public IeFreqFOHActivity GetEFreqFOHActivity()
        {
            try
            {
                // Uses the same connect-once pattern as GetLoyaltySession: no Ping on cached
                // proxies, and any failure clears the field.
                if (_eFreqFOHActivity == null)
                {
                    var url = RemotingHelper.GetServerUri(_logger);
                    
                    if (string.IsNullOrEmpty(url))
                        return null;
                    
                    var instance = Activator.GetObject(typeof(IeFreqFOHActivity),
                                                       url + ":8899/" + "DaltaDex.IeFreqFOHActivity.rem");
                    _eFreqFOHActivity = instance as IeFreqFOHActivity;
                    _eFreqFOHActivity.Ping();
                    
                }
                return _eFreqFOHActivity;
            }
            catch (Exception e)
            {
                // Only the exception message is logged, at Error severity, and not the full
                // exception.
                _logger.Write(LogSeverityLevel.Error, "IsLoyaltyFOHActivityObjAvailable exception -> " + e.Message);
                _eFreqFOHActivity = null;
                
            }
            return null;
        }

        public IDynamicCompInterface GetDynamicCompInterface()
        {
            try
            {
                // check if the remoting is ok, check for errors, we don't want those ping exceptions in the log
                if (_dynamicCompInterface != null)
                {
                    try
                    {
                        _dynamicCompInterface.Ping();
                        _logger.Write(LogSeverityLevel.Arbitrary_4, "Ping!");
                    }
                    catch (Exception)
                    {
                        _logger.Write("*** RemoteInterfaces setting _dynamicCompInterface to null (Offline)");
                        _dynamicCompInterface = null;
                    }
                }

                // A failing Ping on the new connection is not caught here, so it reaches the outer
                // catch and is logged, unlike in GetNewEFreqTransactionObject.
                if (_dynamicCompInterface == null)
                {
                    var serverName = AtgSettings.Instance.OriginalBohServerName;
                    if (string.IsNullOrEmpty(serverName)) return null;

                    _dynamicCompInterface = _client.Connect<IDynamicCompInterface>(serverName, 8899, "DaltaDex.IDynamicCompInterface.rem", "remoting-tcp");
                    _dynamicCompInterface.Ping();
                    _logger.Write(LogSeverityLevel.Arbitrary_4, "Ping!!!");
                }
                return _dynamicCompInterface;
            }
            catch (Exception e)
            {
                _logger.WriteException("GetDynamicCompInterface",e);
                _dynamicCompInterface = null;
            }
            return _dynamicCompInterface;
        }

        public DaltaDex.eFreq.EnterpriseLoyalty.IEnterpriseLoyalty GetEnterpriseLoyalty()
        {
            try
            {
                if (_enterprise == null)
                {                    
                    // Uses RemotingHelper.GetServerName, not GetServerUri, because Connect takes a
                    // bare server name and a separate port.
                    var url = RemotingHelper.GetServerName(_logger);
                    if (string.IsNullOrEmpty(url))
                        return null;
                                        
                    _enterprise = _client.Connect<DaltaDex.eFreq.EnterpriseLoyalty.IEnterpriseLoyalty>(url, 8899, "DaltaDex.IEnterpriseLoyalty.rem", "remoting-tcp");                    
                }
                // Pings on every call, cached or new; on failure the catch returns null but leaves
                // _enterprise set, so the next call pings the same proxy again.
                _enterprise.Ping();
                return _enterprise;
            }
            catch (Exception e)
            {
                _logger.WriteException("GetEnterpriseLoyalty() exception :", e);
            }
            return null;
        }
    }
}
