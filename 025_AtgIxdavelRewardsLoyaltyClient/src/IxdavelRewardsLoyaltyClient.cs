/*
 * Connects the loyalty client to the host's activity plugin events. Initialize has to run first.
 * It creates the controllers, with one PosController and one ViewController shared among them, and
 * then subscribes the event handlers that use them. Custom activities start card assignment, item
 * deletions can unassign the card, check changes close any open form, and print events pass the
 * XML through PrintController to add the footer.
 */
using TelteBex;
using AtgIxdavelRewardsLoyaltyClient.Controllers;
using SybeDorAlohaActivityReceiver;

namespace AtgIxdavelRewardsLoyaltyClient
{
    public class IxdavelRewardsLoyaltyClient : SybeDorAlohaActivityPluginBase
    {
        #region Fields

        private readonly ILogWriter m_LogWriter;
        private PosController m_PosController;
        private LoyaltyController m_LoyaltyController;
        private ViewController m_ViewsController;
        private ActivityController m_ActivityController;
        private PrintController m_PrintController;

        #endregion

        #region Constructors

        public IxdavelRewardsLoyaltyClient()
        {
            m_LogWriter = DeboutWriter.ProvideLogWriter("IxdavelRewardsLoyaltyClient", "WELVITRA.AtgIxdavelRewardsLoyaltyClient");
        }

        #endregion

        #region Methods

        public void Initialize(SybeDorAlohaActivityPluginHost activity)
        {
            m_LogWriter.WriteFunctionStart(nameof(Initialize));

            // Controllers are built before subscribing because every handler uses them; reversing
            // the order could let an event reach null fields.
            InitializeControllers();
            SubscribeEvents(activity);

            m_LogWriter.WriteFunctionEnd(nameof(Initialize));
        }

        /// <summary>
        /// Does nothing; all setup happens in Initialize.
        /// </summary>
        public void Startup(int sourceTermId, int mainWindowHandle)
        {
            
        }

        /// <summary>
        /// Only logs; the event handlers stay subscribed.
        /// </summary>
        public void Shutdown(SybeDorAlohaActivityPluginHost activity)
        {
            m_LogWriter.Write(nameof(Shutdown));
        }

        #endregion

        #region Methods - Private

        private void InitializeControllers()
        {
            m_LogWriter.WriteFunctionStart(nameof(InitializeControllers));

            m_PosController = new PosController();
            m_LoyaltyController = new LoyaltyController();
            m_ViewsController = new ViewController();
            // PrintController gets the same PosController instance that ActivityController passes
            // to the activities.
            m_PrintController = new PrintController(m_PosController);
            m_ActivityController = new ActivityController(m_PosController, m_LoyaltyController, m_ViewsController);

            m_LogWriter.WriteFunctionEnd(nameof(InitializeControllers));
        }

        private void SubscribeEvents(SybeDorAlohaActivityPluginHost activity)
        {
            m_LogWriter.WriteFunctionStart(nameof(SubscribeEvents));

            activity.CustomActivity += OnCustomActivity;
            activity.DeleteItemsEvent += OnDeleteItems;
            activity.PrintXMLEvent += OnPrintXml;
            activity.CurrentCheckChangedEvent += OnCurrentCheckChanged;

            m_LogWriter.WriteFunctionEnd(nameof(SubscribeEvents));
        }

        private void OnCustomActivity(int termId, string name)
        {
            m_LogWriter.WriteFunctionStart(nameof(OnCustomActivity), name);

            // Only the "IxdavelRewardsAssign" activity is handled; any other custom activity name
            // is ignored.
            switch (name)
            {
                case "IxdavelRewardsAssign":
                    m_ActivityController.Assign();
                    break;
            }

            m_LogWriter.WriteFunctionEnd(nameof(OnCustomActivity));
        }

        private void OnDeleteItems(int termId, int managerId, int employeeId, int queueId, int tableId, int checkId, int reasonId)
        {
            m_LogWriter.WriteFunctionStart(nameof(OnDeleteItems), termId, managerId, employeeId, queueId, tableId, checkId, reasonId);

            // Every deletion is forwarded with its check id. ActivityController uses the current
            // item info to decide whether to unassign.
            m_ActivityController.HandleDeleteItems(checkId);

            m_LogWriter.WriteFunctionEnd(nameof(OnDeleteItems));
        }

        private void OnCurrentCheckChanged(int termId, int tableId, int checkId)
        {
            m_LogWriter.WriteFunctionStart(nameof(OnCurrentCheckChanged), termId, tableId, checkId);
            
            // Closes whatever form is open, because an assignment form stays tied to the check id
            // captured when it was created.
            m_ViewsController.CloseForm();

            m_LogWriter.WriteFunctionEnd(nameof(OnCurrentCheckChanged));
        }

        private void OnPrintXml(ref PrintXMLArgs args)
        {
            m_LogWriter.WriteFunctionStart(nameof(OnPrintXml), args.InXML, args.FOHDocumentType, args.TerminalId);
            // OutXML is always set. ProcessPrintXml returns the input unchanged for other document
            // types, missing data and errors.
            args.OutXML = m_PrintController.ProcessPrintXml(args.FOHDocumentType, args.InXML);
            m_LogWriter.WriteFunctionEnd(nameof(OnPrintXml));
        }

        #endregion
    }
}
