/*
 * Acts as the plugin entry point that the activity host calls. Initialize builds one POS client,
 * then the controllers that share it, and only then subscribes to host events, because every
 * handler relies on those controllers. Each event handler logs its arguments and forwards the
 * check id, plus any comp or promo id, to the activity controller. Three handlers differ: a change
 * of current check closes the open form, custom activities are routed by name, and print requests
 * have their XML replaced by the printing controller's output.
 */
namespace TaldeTra {
    using System;
    using SybeDorAlohaActivityReceiver;
    using Pos;
    
    public class TeamCardLoyaltyClient : SybeDorAlohaActivityPluginBase {
        /// <summary>
        /// Created once in Initialize and passed to every controller, so they all work through the
        /// same POS connection.
        /// </summary>
        private AlohaPosClient m_AlohaPosClient;
        private TeamCardLoyaltyController m_LoyaltyController;
        private AlohaViewsController m_AlohaViewsController;
        private AlohaPrintingController m_AlohaPrintingController;
        /// <summary>
        /// Receives all check-level events; it is given the other three controllers and the POS
        /// client.
        /// </summary>
        private AlohaActivityController m_AlohaActivityController;


        /// <summary>
        /// The order matters: controllers need the POS client, and events must not arrive before
        /// the controllers exist.
        /// </summary>
        public void Initialize(SybeDorAlohaActivityPluginHost activity) {
            Debout.Log.Write("TeamCardLoyaltyClient: Initialize");

            InitializeAlohaPosClient();
            InitializeControllers();
            SubscribeEvents(activity);
        }


        public void Startup(int sourceTermId, int mainWindowHandle) {
            // Not used
        }


        /// <summary>
        /// Only writes a log line.
        /// </summary>
        public void Shutdown(SybeDorAlohaActivityPluginHost activity) {
            Debout.Log.Write("TeamCardLoyaltyClient: Shutdown");
        }


        private void InitializeAlohaPosClient() {
            Debout.Log.Write("TeamCardLoyaltyClient: InitializeAlohaPosClient");

            m_AlohaPosClient = new AlohaPosClient();
        }


        private void InitializeControllers() {
            Debout.Log.Write("TeamCardLoyaltyClient: InitializeControllers");

            // The activity controller takes the other three controllers as arguments, so it has to
            // be built last.
            m_LoyaltyController = new TeamCardLoyaltyController(m_AlohaPosClient);
            m_AlohaViewsController = new AlohaViewsController();
            m_AlohaPrintingController = new AlohaPrintingController(m_AlohaPosClient);
            m_AlohaActivityController = new AlohaActivityController(m_AlohaPosClient, m_LoyaltyController, m_AlohaViewsController, m_AlohaPrintingController);
        }


        private void SubscribeEvents(SybeDorAlohaActivityPluginHost activity) {
            Debout.Log.Write("TeamCardLoyaltyClient: SubscribeEvents");

            // Host ids such as termId, employeeId and tableId are only logged by the handlers
            // below; the controllers receive the check id and, where given, the comp or promo id.
            activity.CloseCheckEvent                        += new CloseCheckDelegate(OnCloseCheck);        
            activity.CurrentCheckChangedEvent               += new CurrentCheckChangedDelegate(OnCurrentCheckChanged);
            activity.CustomActivity                         += new CustomActivityDelegate(OnCustomActivity);
            activity.AddItemEvent                           += new AddItemDelegate(OnAddItem);
            activity.DeleteItemsEvent                       += new DeleteItemsDelegate(OnDeleteItems);
            activity.ApplyCompEvent                         += new ApplyCompDelegate(OnApplyComp);
            activity.DeleteCompEvent                        += new DeleteCompDelegate(OnDeleteComp);
            activity.ApplyPromoEvent                        += new ApplyPromoDelegate(OnApplyPromo);
            activity.DeletePromoEvent                       += new DeletePromoDelegate(OnDeletePromo);
            activity.PrintXMLEvent                          += new PrintXMLDelegate(OnPrintXml);
        }


        private void OnCloseCheck(int termId, int employeeId, int queueId, int tableId, int checkId) {
            Debout.Log.WriteFunctionStart("TeamCardLoyaltyClient: OnCloseCheck", new Object[] { termId, employeeId, queueId, tableId, checkId });

            // Closing a check is what triggers posting that check's transaction.
            m_AlohaActivityController.PostTransaction(checkId);
            
            Debout.Log.WriteFunctionEnd("TeamCardLoyaltyClient: OnCloseCheck");
        }


        private void OnCurrentCheckChanged(int termId, int tableId, int checkId) {
            Debout.Log.WriteFunctionStart("TeamCardLoyaltyClient: OnCurrentCheckChanged", new Object[] { termId, tableId, checkId });

            // Whatever form the views controller holds is closed when the current check changes.
            m_AlohaViewsController.CloseForm();

            Debout.Log.WriteFunctionEnd("TeamCardLoyaltyClient: OnCurrentCheckChanged");
        }


        private void OnCustomActivity(int termId, string name) {
            Debout.Log.WriteFunctionStart("TeamCardLoyaltyClient: OnCustomActivity", new Object[] { name });

            // Names other than the two cases fall through with no action.
            switch (name) {
                // soft key text for mapped to customform in POS definition is the TeamCard
                // while the mapping form name is TeamCardMemberAssignment. See README.txt
                // file for instruction on mapping attribute form to softkey.
                case "TeamCardMemberAssignment":
                    m_AlohaActivityController.AssignMember();
                    break;
                // soft key text for mapped to the mapping form name option is the TeamCard
                // while the mapping form name is TeamCardRedemption. See README.txt
                // file for instruction on mapping attribute form to softkey.
                case "TeamCardRedemption":
                    m_AlohaActivityController.Redeem();
                    break;
            }

            Debout.Log.WriteFunctionEnd("TeamCardLoyaltyClient: OnCustomActivity");
        }


        private void OnAddItem(int termId, int employeeId, int queueId, int tableId, int checkId, int entryId) {
            Debout.Log.WriteFunctionStart("TeamCardLoyaltyClient: OnAddItemEvent", new Object[] { termId, employeeId, queueId, tableId, checkId, entryId });

            // Every added item leads to a revision of the whole check, not just the new entry.
            m_AlohaActivityController.ReviseCheck(checkId);

            Debout.Log.WriteFunctionEnd("TeamCardLoyaltyClient: OnAddItemEvent");
        }


        private void OnDeleteItems(int termId, int managerId, int employeeId, int queueId, int tableId, int checkId, int reasonId) {
            Debout.Log.WriteFunctionStart("TeamCardLoyaltyClient: OnDeleteItems", new Object[] { termId, managerId, employeeId, queueId, tableId, checkId, reasonId });

            // Manager and reason ids are only logged; the controller gets just the check id.
            m_AlohaActivityController.HandleDeleteItems(checkId);
            
            Debout.Log.WriteFunctionEnd("TeamCardLoyaltyClient: OnDeleteItems");
        }


        private void OnApplyComp(int termId, int managerId, int employeeId, int queueId, int tableId, int checkId, int compTypeId, int compId) {
            Debout.Log.WriteFunctionStart("TeamCardLoyaltyClient: OnApplyComp", new Object[] { termId, managerId, employeeId, queueId, tableId, checkId, compTypeId, compId });

            // compId is forwarded, not compTypeId.
            m_AlohaActivityController.HandleApplyComp(checkId, compId);
            
            Debout.Log.WriteFunctionEnd("TeamCardLoyaltyClient: OnApplyComp");
        }


        private void OnDeleteComp(int termId, int managerId, int employeeId, int queueId, int tableId, int checkId, int compTypeId, int compId) {
            Debout.Log.WriteFunctionStart("TeamCardLoyaltyClient: OnDeleteComp", new Object[] { termId, managerId, employeeId, queueId, tableId, checkId, compTypeId, compId });

            // As with apply, the comp instance id compId is forwarded, not compTypeId.
            m_AlohaActivityController.HandleDeleteComp(checkId, compId);
            
            Debout.Log.WriteFunctionEnd("TeamCardLoyaltyClient: OnDeleteComp");
        }


        private void OnApplyPromo(int termId, int managerId, int employeeId, int queueId, int tableId, int checkId, int promotionId, int promoId) {
            Debout.Log.WriteFunctionStart("TeamCardLoyaltyClient: OnApplyPromo", new Object[] { termId, managerId, employeeId, queueId, tableId, checkId, promotionId, promoId });

            // promoId is forwarded, not promotionId.
            m_AlohaActivityController.HandleApplyPromo(checkId, promoId);
            
            Debout.Log.WriteFunctionEnd("TeamCardLoyaltyClient: OnApplyPromo");
        }


        private void OnDeletePromo(int termId, int managerId, int employeeId, int queueId, int tableId, int checkId, int promotionId, int promoId) {
            Debout.Log.WriteFunctionStart("TeamCardLoyaltyClient: OnDeletePromo", new Object[] { termId, managerId, employeeId, queueId, tableId, checkId, promotionId, promoId });

            m_AlohaActivityController.HandleDeletePromo(checkId, promoId);
            
            Debout.Log.WriteFunctionEnd("TeamCardLoyaltyClient: OnDeletePromo");
        }


        private void OnPrintXml(ref PrintXMLArgs args) {
            Debout.Log.WriteFunctionStart("TeamCardLoyaltyClient: OnPrintXml", new Object[] { args.InXML, args.FOHDocumentType, args.TerminalId });

            // Because args is passed by ref, assigning OutXML here reaches the host. The
            // assignment happens for every print call, and the printing controller decides what
            // the returned XML holds.
            args.OutXML = m_AlohaPrintingController.ProcessPrintXml(args.FOHDocumentType, args.InXML);

            Debout.Log.WriteFunctionEnd("TeamCardLoyaltyClient: OnPrintXml");
        }
    }
}
