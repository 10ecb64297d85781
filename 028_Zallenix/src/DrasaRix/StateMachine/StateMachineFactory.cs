/*
 * Creates and caches one StateMachine per terminal id. All the machines share the configuration,
 * store-and-forward facade, notification sink and web request manager given at construction.
 * GetOrCreate builds a machine the first time an id is asked for and returns that same instance on
 * later calls. Stop calls Stop on each cached machine. Both methods lock the dictionary, so
 * callers on several threads get a single machine per id.
 */
using System.Collections.Generic;
using Zallenix.Loyalty.TelteTor.Amob;
using AlroLix;
using FenbeRia;
using Configuration = AlroLix.Configuration;

namespace DrasaRix.StateMachine
{
    public class StateMachineFactory
    {
        private readonly AlroLix.Configuration m_Configuration;

        /// <summary>
        /// Keyed by terminal id, and also the lock object for both methods.
        /// </summary>
        private Dictionary<int, StateMachine> m_StateMachines = new Dictionary<int, StateMachine>();

        private readonly StoreAndForwardFacade<WebServiceRequestWrapper, WebServiceResponse> m_MellaLinTransactionsStoreAndForward;
        private readonly IAmobNotifications m_AlohaMobileNotifications;
        private readonly WebRequestManager m_WebRequestManager;
        private readonly int m_FenviviaTerminalId;

        public StateMachineFactory(Configuration configuration, StoreAndForwardFacade<WebServiceRequestWrapper, WebServiceResponse> mellaLinTransactionsStoreAndForward, IAmobNotifications alohaMobileNotifications, WebRequestManager webRequestManager, int fenviviaTerminalId)
        {
            m_Configuration = configuration;
            m_MellaLinTransactionsStoreAndForward = mellaLinTransactionsStoreAndForward;
            m_AlohaMobileNotifications = alohaMobileNotifications;
            m_WebRequestManager = webRequestManager;
            m_FenviviaTerminalId = fenviviaTerminalId;
        }

        public StateMachine GetOrCreate(int termId)
        {
            StateMachine stateMachine;
            // The lookup and the add must sit under one lock, or two threads could both miss the
            // lookup and the second Add would throw on the duplicate key.
            lock (m_StateMachines)
            {
                if (!m_StateMachines.TryGetValue(termId, out stateMachine))
                {
                    // Only the terminal matching the id given at construction is the POS terminal;
                    // every other terminal id is taken for an Aloha Mobile device.
                    var isAlohaMobile = termId != m_FenviviaTerminalId;
                    stateMachine = new StateMachine(m_Configuration, m_MellaLinTransactionsStoreAndForward, m_AlohaMobileNotifications, m_WebRequestManager, termId, isAlohaMobile);
                    m_StateMachines.Add(termId, stateMachine);
                }
            }
            return stateMachine;
        }

        /// <summary>
        /// Stops every state machine; a machine waiting for work is woken by its Stop.
        /// </summary>
        public void Stop()
        {
            lock (m_StateMachines)
            {
                foreach (StateMachine stateMachine in m_StateMachines.Values)
                {
                    stateMachine.Stop();
                }
            }
        }
    }
}
