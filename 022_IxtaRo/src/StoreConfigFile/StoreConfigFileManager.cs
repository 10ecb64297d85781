using System;
using TelteBex;
using Amib.Threading;
using Newtonsoft.Json;
using System.IO;
using Fenvivia.Ixtafen.Loyalty.Server.Api;

namespace StoreConfigFile
{
    internal class StoreConfigFileManager
    {
        /// <summary>
        /// Path to the configuration file.
        /// </summary>
        private readonly string configFile;

        /// <summary>
        /// Current configuration is stored in this object.
        /// </summary>
        private StoreConfiguration storeConfiguration;

        /// <summary>
        /// Thread pool for asynchronous save.
        /// </summary>
        private readonly SmartThreadPool threadPool;

        /// <summary>
        /// Logger for this class.
        /// </summary>
        private readonly ILogWriter logger;

        /// <summary>
        /// Initializes a new instance of the StoreConfigFileManager class.
        /// </summary>
        /// <param name="saveFile">Path to save config file.</param>
        public StoreConfigFileManager(string saveFile, SmartThreadPool asyncSaveService, ILogWriter logger)
        {
            this.configFile = saveFile;
            threadPool = asyncSaveService;
            this.logger = logger;

            // A missing or unreadable file is only logged, which leaves Configuration null until a
            // value is set.
            LoadConfiguration();
        }

        /// <summary>
        /// Loads the configuration from disk.
        /// </summary>
        private void LoadConfiguration()
        {
            logger.WriteFunctionStart("LoadConfiguration");

            try
            {
                storeConfiguration = JsonConvert.DeserializeObject<StoreConfiguration>(File.ReadAllText(configFile));
            }
            catch(Exception ex)
            {
                logger.WriteException("LoadConfiguration", ex, "LoadConfiguration");
            }
            logger.WriteFunctionEnd("LoadConfiguration");
        }

        /// <summary>
        /// Gets or sets the loyalty server configuration.
        /// </summary>
        /// <value>The loyalty server configuration.</value>
        public StoreConfiguration Configuration
        {
            get
            {
                return storeConfiguration;
            }

            set
            {
                // A null value is ignored, so a stored configuration is never cleared by
                // assignment.
                if(value != null)
                {
                    storeConfiguration = value;
                    QueueAsyncSave(storeConfiguration);
                }
            }
        }

        /// <summary>
        /// Queues an asynchronous save.
        /// </summary>
        /// <param name="configuration"></param>
        private void QueueAsyncSave(StoreConfiguration configuration)
        {
            // The save runs on the pool thread and reads the field at that moment, so when sets
            // come in quick succession each write stores the newest value.
            threadPool.QueueWorkItem(() =>
            {
                try
                {
                    // Writes indented JSON, the same format LoadConfiguration reads at
                    // construction; write failures are only logged, leaving the older file in
                    // place.
                    File.WriteAllText(configFile, JsonConvert.SerializeObject(storeConfiguration, Formatting.Indented));
                }
                catch(Exception ex)
                {
                    logger.WriteException("SaveConfiguration", ex, "SaveConfiguration");
                }
            });
        }
    }
}
