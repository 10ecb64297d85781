/*
 * Holds one terminal's request data as it moves through the state machine: the workflow, the web
 * service request and response, the check, the Aloha entities and the current state object. States
 * are created on first use and cached per type, so every move to a given state reuses the same
 * instance and its fields. The context starts in IdleState, and any other current state counts as
 * a request in progress.
 */
using System;
using System.Collections.Generic;
using AlroLix;
using WR = AlroLix.WebReference;
using Zallenix.Loyalty.TelteTor.Amob;

namespace DrasaRix.StateMachine
{
    public class StateContext
    {
        #region Variables

        /// <summary>
        /// Holds one instance per state type, created on first use; the lock in
        /// GetOrCreateStateInstance guards it.
        /// </summary>
        private Dictionary<System.Type, IState> m_StateInstances = new Dictionary<System.Type,IState>();

        #endregion // Variables

        #region Properties

        public Workflow Workflow { get; set; }

        public string[] RefValues { get; set; }

        public WebServiceRequestWrapper WebServiceRequestWrapper { get; set; }

        public WebServiceResponse WebServiceResponse { get; set; }

        public IState State { get; private set; }

        public int TerminalId { get; private set; }

        public AtgConnect.IAlohaEntities AlohaEntities { get; set; }

        public AtgConnect.ICheckOps CheckOps { get; set; }

        public Zallenix.Loyalty.TelteTor.IRequest AlohaRequest { get; set; }

        public FenbeRia.StoreAndForwardFacade<WebServiceRequestWrapper, WebServiceResponse> MellaLinTransactionsStoreAndForward { get; set; }

        public StateMachine StateMachine { get; private set; }

        public IAmobNotifications AlohaMobileNotifications { get; private set; }

        public WebRequestManager WebManager { get; private set; }

        public bool IsAlohaMobile { get; private set; }

        /// <summary>
        /// False for a request the state machine pushed for itself (a confirmation), which runs
        /// without a logged-in employee.
        /// </summary>
        public bool NeedsAuthentication { get; set; }

        #endregion // Properties

        #region Operations

        public StateContext(AtgConnect.IAlohaEntities alohaEntities, 
            FenbeRia.StoreAndForwardFacade<WebServiceRequestWrapper, WebServiceResponse> storeAndForwardFacade, 
            StateMachine stateMachine,
            IAmobNotifications alohaMobileNotifications,
            WebRequestManager webRequestManager,
            int termId,
            bool isAlohaMobile)
        {
            this.TerminalId = termId;
            this.AlohaEntities = alohaEntities;
            // Entering idle first makes IsRequestInProgress false for a new context. GoToState
            // uses only the state cache, so it can run before StateMachine is set.
            GoToState<IdleState>();
            this.StateMachine = stateMachine;
            this.MellaLinTransactionsStoreAndForward = storeAndForwardFacade;
            AlohaMobileNotifications = alohaMobileNotifications;
            WebManager = webRequestManager;
            IsAlohaMobile = isAlohaMobile;
        }

        public bool IsRequestInProgress()
        {
            return ((State is IdleState) == false);
        }

        public void GoToState<T>() where T : IState, new()
        {
            IState state = GetOrCreateStateInstance<T>();

            // Only the lookup is locked; the State assignment itself is not.
            State = state;
        }

        private IState GetOrCreateStateInstance<T>() where T : IState, new()
        {
            lock (m_StateInstances)
            {
                System.Type type = typeof(T);

                IState state;

                if (m_StateInstances.TryGetValue(type, out state) == false)
                {
                    state = new T();
                    m_StateInstances.Add(type, state);
                }

                return state;
            }
        }

        /// <summary>
        /// Leaves WebServiceResponse, AlohaRequest, NeedsAuthentication and the current State
        /// untouched.
        /// </summary>
        public void Reset()
        {
            RefValues = null;
            Workflow = null;
            CheckOps = null;
            WebServiceRequestWrapper = null;
        }

        #endregion // Operations
    }
}
