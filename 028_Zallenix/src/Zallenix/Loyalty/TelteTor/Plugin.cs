using System;
using System.IO;
using System.Linq;
using AlroLix;
using AlroLix.Serialization;
using AtgConnect;
using DrasaRix.StateMachine;
using FenbeRia;
using GalviVik;
using SybeDorAlohaActivityReceiver;
using SyveTix.Http;
using SyveTix.REST;
using TelteBex;
using Zallenix.Loyalty.TelteTor.Amob;
using Zallenix.Loyalty.TelteTor.Helpers;
using Zallenix.Loyalty.TelteTor.StoreAndForward;

namespace Zallenix.Loyalty.TelteTor
{
    /// <summary>
    /// The loyalty client's start, as an activity plug-in of the service. It reads the workflows
    /// (EvreRioConfig.xml and the fixed ones) and the client settings, links the terminal to the
    /// back-office MELLALIN processor through store-and-forward, publishes the loyalty integration
    /// (remoting and REST), serves the Aloha Mobile pages when enabled and the loyalty REST API,
    /// and turns the POS events into requests of the terminal's state machine: a custom activity
    /// runs its workflow, a closed or changed check with service entries sends its message.
    /// </summary>
    public class Plugin : SybeDorAlohaActivityPluginBase
    {
        private readonly ILogWriter m_Debout = Log.GetWriter();
        private Configuration m_Configuration;
        private StateMachineFactory m_StateMachineFactory;
        private LoyaltyClientIntegration m_Integration;
        private RemotingConnection<IUP2MEWebServiceProcessor> m_BohConnection;
        private StoreAndForwardFacade<WebServiceRequestWrapper, WebServiceResponse> m_StoreAndForward;
        private ReqMsgFactory m_ReqMsgFactory;

        public void Initialize(SybeDorAlohaActivityPluginHost activity)
        {
            m_Debout.Write("TelteTor Plugin: Initialize");
            int termId = AtgSettings.Instance.TermNum;
            AtgSetting clientSetting = AtgSettings.Instance.GetClientServiceProviderSetting(MELLALINCommonConstants.PluginName);

            m_Configuration = ConfigurationHelper.LoadConfiguration<Configuration>(MELLALINCommonConstants.ConfigurationFileName) ?? new Configuration();
            foreach (Workflow workflow in StaticWorkflows.Workflows)
                m_Configuration.Workflows.Add(workflow);

            AtgSetting storeSetting = clientSetting.GetSettingByKey(SettingsKey.StoreAndForward);
            string storeDirectory = storeSetting != null
                ? storeSetting.GetStringValue(SettingsKey.StoreDirectory, MELLALINCommonConstants.DefaultStoreAndForwardDirectory)
                : MELLALINCommonConstants.DefaultStoreAndForwardDirectory;
            int? sleepPeriod = storeSetting != null && storeSetting.ContainsSettingKey(SettingsKey.SleepPeriod) ? storeSetting.GetIntValue(SettingsKey.SleepPeriod) : (int?)null;
            m_BohConnection = new RemotingConnection<IUP2MEWebServiceProcessor>(MELLALINCommonConstants.RemotingObjectUri, 8899, m_Debout);
            m_BohConnection.StartMonitor();
            var store = new FileSystemStore<WebServiceRequestWrapper>(Path.Combine(Environment.GetEnvironmentVariable("LOCALDIR") ?? AtgSettings.Instance.FenviviaDir, storeDirectory), m_Debout);
            m_StoreAndForward = new StoreAndForwardFacade<WebServiceRequestWrapper, WebServiceResponse>(
                new MELLALINRequestDispatcher(m_BohConnection, store, m_Debout, sleepPeriod), store);

            m_Integration = LoyaltyClientIntegration.CreateObject(m_Debout, termId);
            m_Integration.BeginRemoting();

            AtgRestServer restServer = AtgRestServer.Instance;
            var producers = new HttpProducerFactory(m_Debout);
            WebServerSettings webServerSettings = WebServerSettings.Load(clientSetting);
            HtmlViews.HtmlViewsFactory.DisableCancelOnAlohaMobile = webServerSettings.AmobDisableCancel;
            var webServer = new GalviVikHandler(producers, "TelteTor");
            var webRequestManager = new WebRequestManager(webServer, m_Integration, webServerSettings);
            m_StateMachineFactory = new StateMachineFactory(m_Configuration, m_StoreAndForward, m_Integration, webRequestManager, termId);
            if (webServerSettings.WebServerEnabled)
            {
                webServer.RegisterHandler(new AmobWebRequestHandler(webRequestManager, m_StateMachineFactory, m_Debout));
                webServer.RegisterHandler(new QrCodeWebResourceHandler());
                restServer.RegisterHandler(webServer);
            }
            // The loyalty API and the integration are addressed by terminal: /EvreRioLoyalty/<TERM>/... (083).
            restServer.RegisterHandler(new EvreRioLoyaltyServerHandler(producers, termId.ToString(), m_StateMachineFactory, termId));
            restServer.RegisterHandler(new LoyaltyClientIntegrationServerHandler(producers, m_Integration, termId.ToString()));

            activity.CustomActivity += OnCustomActivity;
            activity.CloseCheckEvent += OnCloseCheck;
            activity.DeleteItemsEvent += OnDeleteItems;
        }

        public void Startup(int sourceTermId, int mainWindowHandle)
        {
        }

        public void Shutdown(SybeDorAlohaActivityPluginHost activity)
        {
            m_Debout.Write("TelteTor Plugin: Shutdown");
            activity.CustomActivity -= OnCustomActivity;
            activity.CloseCheckEvent -= OnCloseCheck;
            activity.DeleteItemsEvent -= OnDeleteItems;
            // The integration's EndRemoting is not called: it unregisters every channel of the
            // process, the host's own among them.
            m_StateMachineFactory.Stop();
            m_BohConnection.Dispose();
            m_StoreAndForward.Dispose();
        }

        /// <summary>Runs the configured workflow of that name; other activities are not ours.</summary>
        private void OnCustomActivity(int termId, string name)
        {
            if (m_Configuration.Workflows.Any(w => w.Id == name))
                m_StateMachineFactory.GetOrCreate(termId).PushRequest(new BasicRequest(name), true);
        }

        /// <summary>A check the service added to and asked to hear of at its close sends the close message.</summary>
        private void OnCloseCheck(int termId, int employeeId, int queueId, int tableId, int checkId)
        {
            try
            {
                ICheckOps checkOps = AlohaPOSHelper.GetCheckOps(termId, checkId);
                if (!CheckAttrHelper.HasCloseCheckNotificationFlag(checkOps))
                    return;
                var request = new CloseCheckRequest(StaticWorkflows.SendCloseCheckMsgWorkflow, null, checkOps.GetComps(),
                    checkOps.GetEntries(), checkOps.GetPromotions(), ReqMsgFactory.CreateTransactionHeader(checkOps))
                    { CheckId = checkId, EmployeeId = employeeId };
                m_StateMachineFactory.GetOrCreate(termId).PushRequest(request);
            }
            catch (Exception ex)
            {
                m_Debout.WriteException("Plugin.OnCloseCheck", ex);
            }
        }

        /// <summary>
        /// Entries the service added that are deleted from a check whose removal it asked to hear
        /// of are recorded on the check and sent in a remove message.
        /// </summary>
        private void OnDeleteItems(int termId, int managerId, int employeeId, int queueId, int tableId, int checkId, int reasonId)
        {
            try
            {
                ICheckOps checkOps = AlohaPOSHelper.GetCheckOps(termId, checkId);
                if (!CheckAttrHelper.HasRemoveNotificationFlag(checkOps) || !AlohaPOSHelper.IsEntryAddedByService(checkOps))
                    return;
                RemovedEntryList.UpdateRemovedEntries(checkOps);
                if (m_ReqMsgFactory == null)
                    m_ReqMsgFactory = new ReqMsgFactory(CallWebServiceState.CreateItemToCategoryDictionary(AlohaEntitiesFactory.GetAlohaEntities()));
                var request = new RemoveEntryRequest(StaticWorkflows.SendRemoveMsgWorkflow, m_ReqMsgFactory.CreateRemovedDetails(checkOps))
                    { CheckId = checkId, EmployeeId = employeeId };
                m_StateMachineFactory.GetOrCreate(termId).PushRequest(request);
            }
            catch (Exception ex)
            {
                m_Debout.WriteException("Plugin.OnDeleteItems", ex);
            }
        }
    }
}
