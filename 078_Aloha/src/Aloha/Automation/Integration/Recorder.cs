/*
 * Records activities through a local adapter and a store adapter, and tells both which product is
 * being recorded. CreateRecorder builds the default setup: a serializer with no extra assemblies,
 * a product found from an empty argument list, logging set up for that product, and then the two
 * adapters. IsRecording is true when either adapter is recording.
 */
using System.Collections.Generic;
using System.Reflection;
using Aloha.Automation.Integration.Dtos;
using Aloha.Automation.Integration.LocalRecording;
using Aloha.Automation.Integration.Serialization;
using Aloha.Automation.Integration.StoreRecording;
using log4net;

namespace Aloha.Automation.Integration
{
    public class Recorder : IRecorder
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof (Recorder));
        private readonly IRecorderAdapter m_StoreRecorderAdapter;
        private readonly IRecorderAdapter m_LocalRecorderAdapter;
        private readonly Module m_ProductToRecord;
        private readonly ISerializer m_Serializer;

        public static Recorder CreateRecorder()
        {
            var serializer = new CompositeSerializer(new Assembly[0]);
            var commandLineArguments = new List<string>();
            var productToRecord = ProductLoggingInitializer.DetermineCurrentProduct(commandLineArguments);
            // Logging is set up before the Recorder is constructed, so the constructor's Info call
            // runs after that setup.
            ProductLoggingInitializer.ConfigureLogging(productToRecord, commandLineArguments);
            return new Recorder(StoreRecorderAdapter.CreateRecorderAdapter(serializer), LocalRecorderAdapter.CreateRecorderAdapter(serializer), productToRecord, serializer);
        }

        public Recorder(IRecorderAdapter storeRecorderAdapter, IRecorderAdapter localRecorderAdapter, Module productToRecord, ISerializer serializer)
        {
            Log.InfoFormat("Creating recorder of {0}", productToRecord);
            m_StoreRecorderAdapter = storeRecorderAdapter;
            m_LocalRecorderAdapter = localRecorderAdapter;
            m_ProductToRecord = productToRecord;
            m_Serializer = serializer;

            // Each adapter needs the product from here on. StoreRecorderAdapter, for example,
            // stamps it onto every event it sends.
            m_StoreRecorderAdapter.Product = productToRecord;
            m_LocalRecorderAdapter.Product = productToRecord;
        }

        public bool IsStoreRecorderAvailable
        {
            get { return m_StoreRecorderAdapter.IsRecorderAvaliable; }
        }

        public bool IsRecording
        {
            get { return IsLocalRecorderRecording || IsStoreRecorderRecording; }
        }

        public bool IsLocalRecorderRecording
        {
            get { return m_LocalRecorderAdapter.IsRecording; }
        }

        public bool IsStoreRecorderRecording
        {
            get { return m_StoreRecorderAdapter.IsRecording; }
        }

        #region void Record(params ActivityDto[] activityOccurred)

        /// <summary>
        /// The same array goes first to the local adapter and then to the store adapter. If the
        /// local adapter throws, the store adapter is not called.
        /// </summary>
        public void Record(params ActivityDto[] activityOccurred)
        {
            Record(m_LocalRecorderAdapter, activityOccurred);
            Record(m_StoreRecorderAdapter, activityOccurred);
        }

        private void Record(IRecorderAdapter recorderAdapter, ActivityDto[] activitiesOccured)
        {
            recorderAdapter.Record(activitiesOccured);
        }

        #endregion

        public ISerializer Serializer
        {
            get { return m_Serializer; }
        }

        public Module Product
        {
            get { return m_ProductToRecord; }
        }
    }
}
