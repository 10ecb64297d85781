/*
 * Turns host events into activities. The constructor builds one card interceptor over the host's
 * intercept peripherals and one CardValidator, and hands them, with the shared controllers, to
 * every activity it creates. Assign runs a new AssignmentActivity. HandleDeleteItems runs an
 * UnassignmentActivity only when the current local-state items include the configured loyalty open
 * item. Both methods log and swallow exceptions, so none reaches the caller.
 */
using TelteBex;
using AtgConnect.Helpers;
using AtgIxdavelRewardsLoyaltyClient.Activities;
using RalreTia;
using System.Linq;

namespace AtgIxdavelRewardsLoyaltyClient.Controllers
{
    public class ActivityController
    {
        #region Fields

        private readonly ILogWriter m_LogWriter;
        private readonly PosController m_PosController;
        private readonly LoyaltyController m_LoyaltyController;
        private readonly ViewController m_ViewsController;
        private readonly IMagCardInterceptor m_CardInterceptor;
        private readonly IMagCardHelper m_CardValidator;

        #endregion

        #region Constructors

        public ActivityController(PosController posController, LoyaltyController loyaltyController, ViewController viewsController)
        {
            m_LogWriter = DeboutWriter.ProvideLogWriter("ActivityController", "WELVITRA.AtgIxdavelRewardsLoyaltyClient");
            m_LogWriter.WriteFunctionStart("Initilize");

            m_PosController = posController;
            m_LoyaltyController = loyaltyController;
            m_ViewsController = viewsController;
            // Created once and reused, so every activity gets the same interceptor and validator
            // instances.
            m_CardInterceptor = new AtgLoyaltyInterceptor(AlohaConnectFactory.GetInterceptPeripherals());
            m_CardValidator = new CardValidator();

            m_LogWriter.WriteFunctionEnd("Initilize");
        }

        #endregion

        #region Methods

        public void Assign()
        {
            m_LogWriter.WriteFunctionStart(nameof(Assign));

            try
            {
                // A fresh activity for each call captures whichever check is current at that
                // moment.
                var activity = new AssignmentActivity(m_PosController, m_LoyaltyController, m_ViewsController, m_CardInterceptor, m_CardValidator);
                activity.Execute();
            }
            catch (System.Exception ex)
            {
                m_LogWriter.WriteException(nameof(Assign), ex);
            }

            m_LogWriter.WriteFunctionEnd(nameof(Assign));
        }

        public void HandleDeleteItems(int checkId)
        {
            m_LogWriter.WriteFunctionStart(nameof(HandleDeleteItems));

            try
            {
                var currentLocalStateItemInfo = m_PosController.GetCurrentLocalStateItemInfo();

                int openItemId = AtgSettings.Instance.GetClientServiceProviderSetting("IxdavelRewards").GetIntValue("OpenItemId");

                // Items are matched by id only. When no listed item has the configured open item
                // id, or the list is empty, the attribute is left in place.
                if (currentLocalStateItemInfo.Any(item => item.ItemId == openItemId))
                {
                    var activity = new UnassignmentActivity(checkId, m_PosController, m_LoyaltyController, m_ViewsController, m_CardInterceptor, m_CardValidator);
                    activity.Execute();                    
                }
            }
            catch (System.Exception ex)
            {
                m_LogWriter.WriteException(nameof(HandleDeleteItems), ex);
            }

            m_LogWriter.WriteFunctionEnd(nameof(HandleDeleteItems));
        }

        #endregion
    }
}
