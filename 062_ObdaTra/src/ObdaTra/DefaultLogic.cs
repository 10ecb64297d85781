/*
 * Gets the store configuration at startup and passes it to InitConfig subscribers as a
 * case-insensitive dictionary of property names and string values. RequestStoreConfiguration first
 * tries a download on the smart thread pool, waiting at most 10 seconds. On success it saves the
 * result through IConfigSaver and raises InitConfig with false. Otherwise it loads the saved copy,
 * raises InitConfig with true, keeps a key-sorted copy and starts StoreConfigurationRequester's
 * background request. When that request succeeds, ConfigurationLoaded rebuilds the card series,
 * saves the configuration and raises InitConfig only if the result differs from the kept copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using Fenvivia.Ixtafen.Loyalty.Server.Api;
using TelteBex;
using Amib.Threading;

namespace ObdaTra
{
    /// <summary>
    /// The store configuration class.
    /// Loads the configuration from the server. If there is an error, it loads it from the last
    /// cached copy and keeps requesting the configuration from the server in the background.
    /// </summary>
    internal class DefaultLogic
    {
        #region Private variables

        private Fenvivia.Ixtafen.Loyalty.Server.Api.ILoyaltyApi _api;
        private ILogWriter _debout;
        private eFreq.EnterpriseLoyalty.StoreConfigManagement.StoreConfigurationRequester _configurationManager;

        /// <summary>
        /// Written both by the download work item and by ConfigurationLoaded, each time replaced
        /// with a new instance built from the configuration just obtained.
        /// </summary>
        public global::ObdaTra.eFreq.EnterpriseLoyalty.StoreConfigManagement.CardSeriesConfig CardSeriesConfiguration;

        public event EnterpriseLoyaltyBackground.EnterpriseLoyaltyOperations.LoyaltyConfigDelegate InitConfig;
        /// <summary>
        /// Set only on the saved-copy path. OrderBy is deferred, so the comparison in
        /// ConfigurationLoaded enumerates the dictionary as it stands at that moment.
        /// </summary>
        private IOrderedEnumerable<KeyValuePair<string, string>> _lastKnownConfigCopy;

        private IConfigSaver _defaultConfigSaver;
        private SmartThreadPool _defaultSTP = null;
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public DefaultLogic(ILogWriter debout, ILoyaltyApi api, IConfigSaver defaultConfig, SmartThreadPool stp)
        {
            // No handler can be attached before the constructor runs, so this check always
            // succeeds. The empty handler lets InitConfig be raised without a null check.
            if(InitConfig == null)
            {
                InitConfig = delegate(IDictionary<string, string> input, bool isForced) { };
            }

            _api = api;
            _debout = debout;
            // The background requester uses the same API instance as the direct download.
            _configurationManager = new eFreq.EnterpriseLoyalty.StoreConfigManagement.StoreConfigurationRequester(api);
            _defaultConfigSaver = defaultConfig;
            _defaultSTP =stp;
        }


        /// <summary>
        /// Main logic behind the configuration handling.
        /// </summary>
        public void RequestStoreConfiguration()
        {
            // Stays null when the download times out or any step throws, which sends control to
            // the saved-copy path.
            IDictionary<string, string> initialConfig = null;

            try
            {
                Fenvivia.Ixtafen.Loyalty.Server.Api.StoreConfiguration hqConfig = TryToDownloadConfig();
                _defaultConfigSaver.SaveDefaultConfigToFile(hqConfig);
                // A null download gives null here, because ConvertConfiguration returns null for
                // null input.
                initialConfig = ConvertConfiguration(hqConfig);
            }
            catch (Exception ex)
            {
                _debout.WriteException("RequestStoreConfiguration", ex, "RequestStoreConfiguration", 54);
            }

            if (initialConfig == null)
            {
                initialConfig = GetDefaultConfiguration();
                _debout.Write("Got Default Config: {0}", initialConfig != null);

                if (initialConfig != null)
                {
                    // True marks the dictionary as coming from the saved copy rather than the
                    // server.
                    InitConfig(initialConfig, true);

                    _lastKnownConfigCopy = initialConfig.OrderBy(s => s.Key);

                }

                // Starts even when no saved copy exists, so subscribers may receive nothing until
                // the server answers.
                BeginConfigurationRequestThread();
            }
            else
            {
                // A successful direct download starts no background request.
                InitConfig(initialConfig, false);
            }
        }

        /// <summary>
        /// Tries to download the store configuration, waiting at most 10 seconds for it.
        /// </summary>
        /// <returns>configuration</returns>
        private Fenvivia.Ixtafen.Loyalty.Server.Api.StoreConfiguration TryToDownloadConfig()
        {
       

            bool isCompleted;
            StoreConfiguration config = null;

            try
            {
                AutoResetEvent evt = new AutoResetEvent(false);

                // The work item assigns config and CardSeriesConfiguration before signalling. If
                // anything inside it throws, Set is never reached and the wait below runs the full
                // 10 seconds.
                _defaultSTP.QueueWorkItem(new Amib.Threading.Action(() => 
                {
                    config = _api.TxGetStoreConfiguration();

                    CardSeriesConfiguration = new eFreq.EnterpriseLoyalty.StoreConfigManagement.CardSeriesConfig(config, _debout);
                    CardSeriesConfiguration.Init();

                    evt.Set();
                }));

                // On timeout the method returns whatever config holds at that moment, and the work
                // item is not cancelled.
                isCompleted = evt.WaitOne(TimeSpan.FromSeconds(10));

                if (isCompleted == false)
                {
                    _debout.Write(LogSeverityLevel.LOG_WARNING, "TryToDownloadConfig - Unable to download initial configuration in time, will attempt to use default configuration.");
                }
            }
            catch (Exception ex)
            {
                _debout.WriteException("TryToDownloadConfig", ex, "TryToDownloadConfig", 98);
            }
            return config;
        }

        /// <summary>
        /// Returns the saved object as it is, without converting it to a dictionary.
        /// </summary>
        public StoreConfiguration GetDefaultConfigurationObject()
        {
            return _defaultConfigSaver.GetDefaultConfiguration();
        }

        /// <summary>
        /// Gets the cached default configuration
        /// </summary>
        private IDictionary<string, string> GetDefaultConfiguration()
        {
            if (_defaultConfigSaver.GetDefaultConfiguration() != null)
            {
                return ConvertConfiguration(_defaultConfigSaver.GetDefaultConfiguration());
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Handler for the requester's SuccessfulConfigFound event, reached only through
        /// BeginConfigurationRequestThread.
        /// </summary>
        private void ConfigurationLoaded(StoreConfiguration config)
        {
            // After a delay, or whatever, we got the configuration.
            try
            {
                _debout.Write("ConfigurationLoaded. initializing card series.");

                CardSeriesConfiguration = new eFreq.EnterpriseLoyalty.StoreConfigManagement.CardSeriesConfig(config, _debout);
                CardSeriesConfiguration.Init();

                _defaultConfigSaver.SaveDefaultConfigToFile(config);
                IDictionary<string, string> dict = ConvertConfiguration(config);

                // If the saved copy and the server both give KEY=A, the sorted sequences are equal
                // and subscribers are not called again. The card series is still rebuilt and the
                // configuration saved, because those steps run first.
                if (_lastKnownConfigCopy != null)
                {
                    if (_lastKnownConfigCopy.SequenceEqual(dict.OrderBy(c => c.Key)))
                    {
                        return;
                    }
                }

                InitConfig.Invoke(dict, false);
            }
            finally
            {
                // Runs on the early return and on exceptions too, so only the first successful
                // configuration is handled.
                _configurationManager.SuccessfulConfigFound -= ConfigurationLoaded;
            }
        }

        /// <summary>
        /// Starts the actual Configuration Loading thread.
        /// </summary>
        private void BeginConfigurationRequestThread()
        {
            // Subscribing before starting the request means a fast result cannot be raised before
            // the handler is attached.
            _configurationManager.SuccessfulConfigFound += ConfigurationLoaded;
            _configurationManager.BeginConfigurationRequest();
        }

        /// <summary>
        /// Converts the store configuration into a dictionary of property names and values
        /// </summary>
        private IDictionary<string, string> ConvertConfiguration(Fenvivia.Ixtafen.Loyalty.Server.Api.StoreConfiguration input)
        {
            if (input == null)
            {
                return null;
            }

            // Keys are upper-cased below and also compared ignoring case, so lookups work in any
            // casing.
            IDictionary<string, string> rValue = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            try
            {
                // Uses public instance properties: a property abc holding 5 becomes key "ABC" with
                // value "5". Null values are left out, and a property that throws is logged and
                // skipped.
                foreach (var oProp in input.GetType().GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public))
                {
                    try
                    {
                        if (oProp.Name != null)
                        {
                            var val = oProp.GetValue(input, null);
                            if (val != null)
                            {
                                rValue[oProp.Name.ToUpper()] = val.ToString();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        var em = string.Format("ConvertConfiguration({0})", oProp.Name);
                        _debout.WriteException(em, ex, "ConvertConfiguration", 176);
                    }
                }

                // Written after the loop, so it replaces any SERIES entry the loop produced.
                rValue["SERIES"] = SerializeSeriesInfoList(input.series);
            }
            catch (Exception ex)
            {
                _debout.WriteException("ConvertConfiguration", ex, "ConvertConfiguration", 184);
                // Only failures outside the per-property handling reach here, and they are passed
                // on to the caller.
                throw;
            }

            return rValue;
        }

        /// <summary>
        /// Serializes the server's SeriesInfo object into an object that can be deserialized by the web service
        /// </summary>
        private string SerializeSeriesInfoList(List<Fenvivia.Ixtafen.Loyalty.Server.Api.SeriesInfo> list)
        {
            // A null list is treated as empty and serializes to "[]".
            var rValue = list ?? new List<SeriesInfo>();

            // Only the prefix, manager-approval and single-use values are carried over to each
            // entry.
            List<DaltaDex.eFreq.EnterpriseLoyalty.LoyaltyCardSeriesInfo> seriesList =
                rValue.Select(s => new DaltaDex.eFreq.EnterpriseLoyalty.LoyaltyCardSeriesInfo {Prefix=s.prefix, RequireManagerApproval=s.requireManagerApproval, SingleUseFlag=s.singleUseFlag }).ToList();

            try
            {
                return Newtonsoft.Json.JsonConvert.SerializeObject(seriesList);
            }
            catch (Exception ex)
            {
                _debout.Write(LogSeverityLevel.LOG_EXCEPTION, "Could not serialize card series to JSON: " + ex.Message);
            }

            // Reached only when serialization throws, which leaves SERIES empty rather than
            // failing the conversion.
            return string.Empty;
        }
    }
}
