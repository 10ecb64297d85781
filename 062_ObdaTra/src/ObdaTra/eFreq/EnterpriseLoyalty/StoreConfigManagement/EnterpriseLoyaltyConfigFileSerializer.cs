/*
 * Keeps a StoreConfiguration in memory, backed by a JSON file. The constructor reads the file
 * once. Each non-null assignment to Value replaces the cached object and queues a background write
 * to the same file on the supplied SmartThreadPool. SaveDefaultConfigToFile and
 * GetDefaultConfiguration simply go through Value.
 */
using System;
using System.IO;
using TelteBex;
using Amib.Threading;
using Newtonsoft.Json;

namespace ObdaTra.eFreq.EnterpriseLoyalty.StoreConfigManagement
{
    internal class EnterpriseLoyaltyConfigFileSerializer : global::ObdaTra.IConfigSaver
    {
        private string _fileName;
        private Fenvivia.Ixtafen.Loyalty.Server.Api.StoreConfiguration _storeConfiguration;
        private SmartThreadPool _threadPool;
        private ILogWriter _debugWriter;

        public EnterpriseLoyaltyConfigFileSerializer(string filename, SmartThreadPool stp, ILogWriter debout)
        {
            _fileName = filename;
            _threadPool = stp;
            _debugWriter = debout;
            // Runs last, after the file name and log writer it uses have been set. A read or parse
            // failure is only logged, which leaves Value null.
            LoadConfiguration();
        }

        private void LoadConfiguration()
        {
            _debugWriter.WriteFunctionEnclosed("LoadConfiguration", true);
            try
            {
                _storeConfiguration = JsonConvert.DeserializeObject<Fenvivia.Ixtafen.Loyalty.Server.Api.StoreConfiguration>(File.ReadAllText(_fileName));
            }
            catch (Exception ex)
            {
                _debugWriter.WriteException("LoadConfiguration", ex, "LoadConfiguration", 35);
            }
            _debugWriter.WriteFunctionEnclosed("LoadConfiguration", false);
        }

        public Fenvivia.Ixtafen.Loyalty.Server.Api.StoreConfiguration Value
        {
            get { return _storeConfiguration; }
            set
            {
                // Null assignments are ignored, so this setter never clears the cached
                // configuration or the file.
                if (value != null)
                {
                    _storeConfiguration = value;
                    SaveConfiguration(_storeConfiguration);
                }
            }
        }

        public void SaveDefaultConfigToFile(Fenvivia.Ixtafen.Loyalty.Server.Api.StoreConfiguration config)
        {
            Value = config;
        }

        public Fenvivia.Ixtafen.Loyalty.Server.Api.StoreConfiguration GetDefaultConfiguration()
        {
            return Value;
        }

        private void SaveConfiguration(Fenvivia.Ixtafen.Loyalty.Server.Api.StoreConfiguration storeConfiguration)
        {
            _threadPool.QueueWorkItem(() =>
            {
                try
                {
                    // Serializes the field as it stands when the work item runs, not the argument
                    // that was passed. If two assignments come close together, both writes may
                    // store the later value. Write failures are only logged, and the in-memory
                    // value is kept.
                    File.WriteAllText(_fileName, JsonConvert.SerializeObject(_storeConfiguration, Formatting.Indented));
                }
                catch (Exception ex)
                {
                    _debugWriter.WriteException("SaveConfiguration", ex, "SaveConfiguration", 67);
                }
            });
        }
    }
}
