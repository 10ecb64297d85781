/*
 * Gives each user-triggered activity one shared set of collaborators: a log writer, the POS,
 * loyalty and view controllers, and the card interceptor and card helper. Subclasses pass them
 * through the protected constructor. They are kept in read-only fields, and each subclass puts all
 * of its work in Execute.
 */
using TelteBex;
using AtgIxdavelRewardsLoyaltyClient.Controllers;
using RalreTia;

namespace AtgIxdavelRewardsLoyaltyClient.Activities
{
    public abstract class ActivityBase
    {
        #region Fields

        protected readonly ILogWriter m_LogWriter;
        protected readonly PosController m_PosController;
        protected readonly LoyaltyController m_LoyaltyController;
        protected readonly ViewController m_ViewController;
        protected readonly IMagCardInterceptor m_CardInterceptor;
        protected readonly IMagCardHelper m_CardValidator;

        #endregion

        #region Constructors

        protected ActivityBase(ILogWriter logWriter, PosController posController, LoyaltyController loyaltyController, ViewController viewController, IMagCardInterceptor cardInterceptor, IMagCardHelper cardValidator)
        {
            m_LogWriter = logWriter;
            m_PosController = posController;
            m_LoyaltyController = loyaltyController;
            m_ViewController = viewController;
            m_CardInterceptor = cardInterceptor;
            m_CardValidator = cardValidator;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Runs the activity once. ActivityController builds a new instance for every call, so any
        /// state a subclass sets lasts only for that run.
        /// </summary>
        public abstract void Execute();

        #endregion
    }
}
